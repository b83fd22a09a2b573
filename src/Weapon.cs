/*
 * Base weapon behaviour for a Character. updateUI loads a WeaponSimpleData, takes its cooldown and
 * builds the muzzle effects under firePos, and Fire resolves one shot. When BattleUIController has
 * a zombie near breaking, the shot deals triple damage to that zombie or to all breaking zombies.
 * Otherwise a bullet prefab spawns a projectile carrying the weapon's stats, and with no prefab
 * every target in a box in front of the shooter is hit at once, nearest first. DamageCorrection
 * gives the base damage on every path, and subclasses may override it.
 */
using System;
using System.Collections.Generic;
using DataDict;
using UnityEngine;

public class Weapon : MonoBehaviour
{
	public Transform firePos;

	public Character hero;

	protected WeaponSimpleData weaponData;

	protected GameObject fireAnimator;

	public Animator jumpAnimator;

	/// <summary>
	/// Copied from the data in updateUI and exposed read-only through cooldown.
	/// </summary>
	private float _cooldown;

	private string[] firesName;

	/// <summary>
	/// Index into firesName of the effect used as fireAnimator; updateUI sets it to 0.
	/// </summary>
	protected int fireIndex;

	public float cooldown
	{
		get
		{
			return this._cooldown;
		}
	}

	public virtual void OnEnable()
	{
		if (this.firePos != null)
		{
			this.firePos.SetChildActive(string.Empty);
		}
	}

	public virtual void updateUI(WeaponSimpleData _weaponData)
	{
		this.fireIndex = 0;
		this.weaponData = _weaponData;
		this._cooldown = this.weaponData.Cooldown;
		if (this.firePos != null)
		{
			string firePrefabName = this.weaponData.FirePrefabName;
			if (string.IsNullOrEmpty(firePrefabName) || this.firePos == null)
			{
				Debug.LogError(this.weaponData.Name + "FirePrefabName is null!");
			}
			else
			{
				// Old effects are destroyed first, so switching weapons does not stack them. Each
				// comma-separated name in FirePrefabName is borrowed from the pool under
				// Prefab/Weapons/GunFrie/, named after itself so FindChild can find it, attached
				// and hidden.
				this.firePos.DestroyAllChild();
				this.firesName = Util.GetStringArrayFromString(firePrefabName, ',');
				foreach (string fireName in this.firesName)
				{
					GameObject fireEffect = PoolManager.Instance.BorrowResource("Prefab/Weapons/GunFrie/" + fireName);
					fireEffect.name = fireName;
					this.firePos.AttachChild(fireEffect.transform, true);
					fireEffect.SetActive(false);
				}
				this.fireAnimator = this.firePos.FindChild(this.firesName[this.fireIndex]).gameObject;
				this.firePos.SetChildActive(string.Empty);
			}
		}
		if (this.jumpAnimator != null)
		{
			this.jumpAnimator.ResetTrigger("jump");
		}
	}

	public virtual void Fire()
	{
		AudioManager.PlaySound(this.weaponData.FireSoundPath, 0.1f);
		string bulletPrefab = this.weaponData.BulletPrefab;
		if (this.fireAnimator != null)
		{
			// Turning it off and on again restarts the muzzle effect even if it is still playing
			// from the previous shot.
			this.fireAnimator.SetActive(false);
			this.fireAnimator.SetActive(true);
		}
		if (this.jumpAnimator != null)
		{
			this.jumpAnimator.SetTrigger("jump");
		}
		if (BattleUIController.Instance.currNearBreakZombie != null)
		{
			AudioManager.PlaySound(AudioManager.Breaking_NormalexplodeSoundFilePath, 1f);
			// AnimType 2, 3 and 6 hit only the near-break zombie. 4, 7 and 8 hit every living
			// zombie in currBreakZombie, and 8 also draws beams. Any other AnimType deals no
			// damage on this path.
			switch (this.weaponData.AnimType)
			{
			case 2:
			case 3:
			case 6:
				BattleUIController.Instance.currNearBreakZombie.TakeDamage(this.DamageCorrection() * 3f, this.weaponData.AttackType);
				BattleUIController.Instance.currNearBreakZombie.AddExtraPrefab(PoolManager.Hit_fly_1_aFilePath, Vector3.zero, 0f, 1f, null, null);
				break;
			case 4:
			case 7:
			case 8:
			{
				List<Zombie> targets = new List<Zombie>();
				foreach (Zombie zombie in BattleScene.Instance.currBreakZombie)
				{
					if (zombie != null && !zombie.Dying)
					{
						targets.Add(zombie);
					}
				}
				if (this.weaponData.AnimType == 8)
				{
					// Each beam starts where the previous one ended, first at firePos, so the
					// beams chain through the targets in list order.
					Vector3 position = this.firePos.position;
					foreach (Zombie target in targets)
					{
						if (!string.IsNullOrEmpty(this.weaponData.BulletLinePrefab))
						{
							GameObject beam = PoolManager.Instance.BorrowResource(this.weaponData.BulletLinePrefab);
							beam.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[this.weaponData.BulletLinePrefab];
							beam.transform.parent = BattleScene.Instance.enemiesRoot;
							beam.transform.position = Vector3.zero;
							Vector2 segment = target.transform.position - position;
							// Dividing by 4.3 stretches the beam sprite to the length of the segment.
							float angle = Mathf.Atan2(segment.y, segment.x) * Mathf.Rad2Deg;
							beam.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
							beam.transform.localScale = new Vector3(segment.magnitude / 4.3f, 1f, 1f);
							beam.transform.position = position;
							position = target.transform.position;
						}
					}
				}
				foreach (Zombie target in targets)
				{
					target.TakeDamage(this.DamageCorrection() * 3f, this.weaponData.AttackType);
					target.AddExtraPrefab(PoolManager.Hit_fly_1_aFilePath, Vector3.zero, 0f, 1f, null, null);
				}
				break;
			}
			}
		}
		else
		{
			if (!string.IsNullOrEmpty(bulletPrefab))
			{
				// The bullet is tilted at random within plus or minus BulletYOffset degrees; with
				// offset 10 and a random value of 0.25 the tilt is -5. Its scale follows the
				// hero's scale ratio, and its speed sign follows Flipped.
				Transform bulletTransform = PoolManager.Instance.BorrowResource(bulletPrefab).transform;
				BattleScene.Instance.enemiesRoot.AttachChild(bulletTransform, false);
				Bullet bullet = bulletTransform.GetComponent<Bullet>();
				bulletTransform.position = this.firePos.position;
				bulletTransform.localEulerAngles = new Vector3(0f, 0f, (UnityEngine.Random.value - 0.5f) * 2f * this.weaponData.BulletYOffset);
				bulletTransform.localScale = bullet.defaultlocalScale * this.hero.transform.localScale.x / this.hero.defaultlocalScale.x;
				bullet.attackType = this.weaponData.AttackType;
				bullet.hitSound = this.weaponData.HitSoundPath;
				bullet.damage = this.DamageCorrection();
				bullet.maxDistance = this.weaponData.BulletsMaxRange;
				bullet.moveSpeed = new Vector2(this.weaponData.BulletsSpeed * (this.hero.Flipped ? -1 : 1), 0f);
				bullet.FreezingTime = this.weaponData.FreezingTime;
				// Knockback is stored as text and parsed as one float here, while Weapon_Dagger
				// reads the same field as a comma list.
				bullet.Knockback = float.Parse(this.weaponData.Knockback);
				bullet.damageRange = new Vector2(this.weaponData.RangeX, this.weaponData.RangeY);
				bullet.SetFlipped(!this.hero.Flipped);
				bullet._weapon = this;
				bullet.Init(PoolManager.Instance._resourcePool[bulletPrefab]);
				BattleScene.Instance._fireCounter++;
				return;
			}
			// Instant-hit path. A Hero targets every enemy from BattleScene, and any other shooter
			// targets only the scene's hero.
			SortedList<float, Character> sortedList = new SortedList<float, Character>();
			Character[] targets = null;
			if (this.hero is Hero)
			{
				targets = BattleScene.Instance.GetEnemies();
			}
			else
			{
				targets = new Character[]
				{
					BattleScene.Instance.hero
				};
			}
			foreach (Character character in targets)
			{
				if (!character.Dying)
				{
					if (!character.CompareTag("Fence"))
					{
						// offset.x is mirrored for a flipped shooter, so a positive value always
						// means in front. A target counts when it is within RangeX plus both
						// scaled colliderBorder x values ahead and RangeY plus both y values
						// vertically; RangeX 5 with borders 0.5 and 0.5 gives a reach of 6.
						Vector3 offset = character.transform.position - this.hero.transform.position;
						if (this.hero.Flipped)
						{
							offset.x = -offset.x;
						}
						float targetBorderX = character.colliderBorder.x * character.transform.localScale.x;
						float targetBorderY = character.colliderBorder.y * character.transform.localScale.y;
						float shooterBorderX = this.hero.colliderBorder.x * this.hero.transform.localScale.x;
						float shooterBorderY = this.hero.colliderBorder.y * this.hero.transform.localScale.y;
						float reachX = this.weaponData.RangeX + targetBorderX + shooterBorderX;
						float reachY = this.weaponData.RangeY + targetBorderY + shooterBorderY;
						if (!(offset.x < 0f))
						{
							if (offset.x <= reachX && Mathf.Abs(offset.y) <= reachY)
							{
								AudioManager.PlaySound(this.weaponData.HitSoundPath, 0.1f);
								// The key is offset.x plus a thousandth of offset.y, so the
								// SortedList orders targets nearest first and separates equal x by
								// height. An exact duplicate key is skipped with a warning, but
								// the hit sound has already played for it.
								if (!sortedList.ContainsKey(offset.x + offset.y * 0.001f))
								{
									sortedList.Add(offset.x + offset.y * 0.001f, character);
								}
								else
								{
									Debug.LogWarning("target:" + character.name + " already exists in the same position!");
								}
							}
						}
					}
				}
			}
			// Only hero shots feed the counters: one fire per shot, and one hit if any target was
			// in range.
			if (this.hero is Hero)
			{
				BattleScene.Instance._fireCounter++;
				if (sortedList.Count > 0)
				{
					BattleScene.Instance._hitCounter++;
				}
			}
			if (this.weaponData.AnimType == 8)
			{
				Vector3 position = this.firePos.position;
				foreach (KeyValuePair<float, Character> target in sortedList)
				{
					if (!string.IsNullOrEmpty(this.weaponData.BulletLinePrefab))
					{
						GameObject beam = PoolManager.Instance.BorrowResource(this.weaponData.BulletLinePrefab);
						beam.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[this.weaponData.BulletLinePrefab];
						beam.transform.parent = BattleScene.Instance.enemiesRoot;
						beam.transform.position = Vector3.zero;
						Vector2 segment = target.Value.transform.position - position;
						float angle = Mathf.Atan2(segment.y, segment.x) * Mathf.Rad2Deg;
						beam.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
						beam.transform.localScale = new Vector3(segment.magnitude / 4.3f, 1f, 1f);
						beam.transform.position = position;
						position = target.Value.transform.position;
					}
				}
			}
			// absorbedDamage builds up what each hit target soaks, and beamLength ends as the key
			// of the last target hit, or RangeX if none was hit.
			float absorbedDamage = 0f;
			float beamLength = this.weaponData.RangeX;
			foreach (KeyValuePair<float, Character> target in sortedList)
			{
				// For a hero whose Util.GetOriginalID is 2, each zombie target whose defenceType
				// is not 4 gets HeadBoom with chance SkillParameter. This runs before the damage
				// check.
				if (Util.GetOriginalID(this.hero.id) == 2 && UnityEngine.Random.value < DataManager.Heroes.GetObject(this.hero.id).SkillParameter && target.Value is Zombie && target.Value.defenceType != 4)
				{
					((Zombie)target.Value).HeadBoom();
				}
				// Base 100, nothing absorbed, Attenuation 0.5, key 2 and RangeX 4 give 100 -
				// 100*0.5*2/4 = 75. With Piercing 0.2 the next target starts from 100 - 75*0.8 =
				// 40. Once damage falls below 1 the loop stops, so every farther target is spared.
				float damage = this.DamageCorrection() - absorbedDamage;
				damage -= damage * this.weaponData.Attenuation * target.Key / this.weaponData.RangeX;
				if (damage < 1f)
				{
					break;
				}
				target.Value.TakeDamage(damage, this.weaponData.AttackType);
				if (!string.IsNullOrEmpty(this.weaponData.HitEffectPrefab) && target.Value.hitEffectPos != null)
				{
					Transform hitEffect = target.Value.hitEffectPos.FindChild(this.weaponData.HitEffectPrefab);
					if (hitEffect == null)
					{
						hitEffect = PoolManager.Instance.BorrowResource("Prefab/Weapons/HitEffect/" + this.weaponData.HitEffectPrefab).transform;
						hitEffect.name = this.weaponData.HitEffectPrefab;
						hitEffect.parent = target.Value.hitEffectPos;
						hitEffect.localPosition = Vector3.zero;
					}
					hitEffect.gameObject.SetActive(false);
					hitEffect.gameObject.SetActive(true);
				}
				target.Value.Freeze(this.weaponData.FreezingTime);
				target.Value.Knockback(float.Parse(this.weaponData.Knockback));
				beamLength = target.Key;
				absorbedDamage += damage * (1f - this.weaponData.Piercing);
			}
			// With AnimType 8 the chained beams are already drawn when anything was hit, so the
			// method ends there. Otherwise one straight beam starts at firePos, is turned 180
			// degrees about y when flipped, and scaled in x to 0.2 times beamLength.
			if (this.weaponData.AnimType == 8)
			{
				if (sortedList.Count > 0)
				{
					return;
				}
			}
			if (!string.IsNullOrEmpty(this.weaponData.BulletLinePrefab))
			{
				GameObject beam = PoolManager.Instance.BorrowResource(this.weaponData.BulletLinePrefab);
				beam.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[this.weaponData.BulletLinePrefab];
				beam.transform.parent = BattleScene.Instance.enemiesRoot;
				beam.transform.position = Vector3.zero;
				beam.transform.rotation = Quaternion.identity;
				if (this.hero.Flipped)
				{
					beam.transform.Rotate(0f, 180f, 0f);
				}
				beam.transform.position = this.firePos.position;
				beam.transform.localScale = new Vector3(beamLength * 0.2f, beam.transform.localScale.y);
			}
		}
	}

	/// <summary>
	/// Hero 3 deals extra damage with the weapon it holds when its life ratio is below 0.2 +
	/// level/200. For example, at level 20 the threshold is 0.3.
	/// </summary>
	public virtual float DamageCorrection()
	{
		if (this.hero is Hero && Util.GetOriginalID(this.hero.id) == 3)
		{
			float lifeThreshold = 0.2f + Util.GetLevel(this.hero.id) / 200f;
			if (this.hero.life / this.hero.lifeMax < lifeThreshold)
			{
				// Damage 40 with SkillParameter 0.5 gives 40 * 1.5 = 60.
				return this.weaponData.Damage * (1f + DataManager.Heroes.GetObject(this.hero.id).SkillParameter);
			}
		}
		return this.weaponData.Damage;
	}
}
