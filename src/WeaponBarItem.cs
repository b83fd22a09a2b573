/*
 * Shows one weapon's icon and quality-coloured name in a bar slot and, when clicked, scrolls the
 * weapon panel to it.
 */
using System;
using DataDict;
using UnityEngine;

public class WeaponBarItem : MonoBehaviour
{
	public Transform weaponRoot;

	public UILabel weaponName;

	/// <summary>
	/// -1 marks an empty slot, which OnClick then skips.
	/// </summary>
	private int currWeaponID = -1;

	public void AttackWeapon(int weaponID)
	{
		// Attaching the id already shown returns early, so the icon is not rebuilt.
		if (this.currWeaponID == weaponID)
		{
			return;
		}
		WeaponData weaponData = DataManager.Weapons.GetObject(weaponID);
		this.weaponRoot.DestroyAllChild();
		this.weaponName.text = string.Empty;
		if (weaponData.IconPrefab != null)
		{
			Transform icon = (UnityEngine.Object.Instantiate(weaponData.IconPrefab) as GameObject).transform;
			this.weaponRoot.AttachChild(icon, true);
			icon.localPosition = Vector3.zero;
			// The icon is scaled to 1/2.4 of its size. Name colours come from GlobalText tables at
			// index Quality - 1, so Quality 1 uses the first entry.
			icon.localScale = Vector3.one / 2.4f;
			icon.localRotation = Quaternion.identity;
			this.weaponName.text = weaponData.Name;
			this.weaponName.gradientTop = GlobalText.WeaponNameTopColor[weaponData.Quality - 1];
			this.weaponName.gradientBottom = GlobalText.WeaponNameBottomColor[weaponData.Quality - 1];
		}
		else
		{
			Debug.LogError("WeaponBarItem:weaponID" + weaponID + "IconPrefab is null");
		}
		this.currWeaponID = weaponID;
	}

	public void Clear()
	{
		this.currWeaponID = -1;
		this.weaponRoot.DestroyAllChild();
		this.weaponName.text = string.Empty;
	}

	public void OnClick()
	{
		if (this.currWeaponID != -1)
		{
			PanelWeaponControler.m_pIns.ScrollToWeapon(this.currWeaponID, null);
		}
		AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
	}
}
