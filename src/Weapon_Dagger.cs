/*
 * Melee weapon whose hits pass a combo step which, from 1 to 6, that indexes its per-step tables
 * for damage, break time and knockback.
 */
using DataDict;
using UnityEngine;

public class Weapon_Dagger : Weapon_Hero
{
	public float[] Knockback = new float[6];

	/// <summary>
	/// Per-step damage multipliers and break times: step 5 deals half of DamageCorrection and adds
	/// 1 break time, while step 6 deals double and adds 4.
	/// </summary>
	public float[] DaoDamage = new float[]
	{
		1f,
		1f,
		1f,
		1f,
		0.5f,
		2f
	};

	public int[] breakTime = new int[]
	{
		1,
		1,
		1,
		1,
		1,
		4
	};

	public override void updateUI(WeaponSimpleData weaponData)
	{
		base.updateUI(weaponData);
		// Replaced by the comma list from the weapon data, one value per step, read at which - 1.
		this.Knockback = Util.GetFloatArrayFromString(weaponData.Knockback, ',');
	}

	public void ColliderAttack(Character c, int which)
	{
		if (c != null)
		{
			if (c.Dying)
			{
				return;
			}
			if (c.CompareTag("Fence"))
			{
				return;
			}
			// Dead targets, fences and steps outside 1 to DaoDamage.Length take nothing.
			if (which < 1 || which > this.DaoDamage.Length)
			{
				return;
			}
			float damage = this.DamageCorrection() * this.DaoDamage[which - 1];
			c.TakeDamage(damage, this.weaponData.AttackType);
			if (c is Zombie)
			{
				(c as Zombie).AddDaoBreakTime(this.breakTime[which - 1]);
			}
			AudioManager.PlaySound(this.weaponData.HitSoundPath, 0.1f);
			if (!string.IsNullOrEmpty(this.weaponData.HitEffectPrefab) && c.hitEffectPos != null)
			{
				Transform hitEffect = c.hitEffectPos.FindChild(this.weaponData.HitEffectPrefab);
				if (hitEffect == null)
				{
					hitEffect = PoolManager.Instance.BorrowResource("Prefab/Weapons/HitEffect/" + this.weaponData.HitEffectPrefab).transform;
					hitEffect.name = this.weaponData.HitEffectPrefab;
					hitEffect.parent = c.hitEffectPos;
					hitEffect.localPosition = Vector3.zero;
				}
				hitEffect.gameObject.SetActive(false);
				hitEffect.gameObject.SetActive(true);
			}
			c.Freeze(this.weaponData.FreezingTime);
			c.Knockback(this.Knockback[which - 1]);
		}
	}
}
