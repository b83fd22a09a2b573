/*
 * Shows the Util.GetWeaponHeroLevelID value for a weapon id, or the max flag in its place once
 * that value reaches max; each update activates the object.
 */
using UnityEngine;

public class WeaponLevel : MonoBehaviour
{
	public GameObject maxFlag;

	public UILabel level;

	private void Start()
	{
	}

	public void UpdateLevel(int weaponID, int max)
	{
		this.gameObject.SetActive(true);
		int weaponHeroLevelID = Util.GetWeaponHeroLevelID(weaponID);
		if (weaponHeroLevelID < max)
		{
			this.level.gameObject.SetActive(true);
			this.maxFlag.SetActive(false);
			this.level.text = weaponHeroLevelID.ToString();
		}
		else
		{
			this.level.gameObject.SetActive(false);
			this.maxFlag.SetActive(true);
		}
	}
}
