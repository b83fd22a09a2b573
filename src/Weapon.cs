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

	private float _cooldown;

	private string[] firesName;

	protected int fireIndex;

	public float cooldown
	{
		get
		{
			return this._cooldown;
		}
	}

	/// <summary>
	/// Every muzzle effect under firePos is hidden on enable.
	/// </summary>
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
				this.firePos.DestroyAllChild();
				// FirePrefabName is a comma list. Each effect is borrowed once and named after its
				// prefab so FindChild can find it.
				this.firesName = Util.GetStringArrayFromString(firePrefabName, ',');
				string[] array = this.firesName;
				for (int i = 0; i < array.Length; i++)
				{
					string text = array[i];
					GameObject gameObject = PoolManager.Instance.BorrowResource("Prefab/Weapons/GunFrie/" + text);
					gameObject.name = text;
					this.firePos.AttachChild(gameObject.transform, true);
					gameObject.SetActive(false);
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
			// The effect is turned off and on again to restart it on each shot.
			this.fireAnimator.SetActive(false);
			this.fireAnimator.SetActive(true);
		}
		if (this.jumpAnimator != null)
		{
			this.jumpAnimator.SetTrigger("jump");
		}
		// When a breakable zombie is near, the normal shot is replaced by triple damage to it, or
		// to every live break zombie for AnimTypes 4, 7 and 8.
		if (BattleUIController.Instance.currNearBreakZombie != null)
		{
			AudioManager.PlaySound(AudioManager.Breaking_NormalexplodeSoundFilePath, 1f);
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
				List<Zombie> list = new List<Zombie>();
				foreach (Zombie zombie in BattleScene.Instance.currBreakZombie)
				{
					if (zombie != null && !zombie.Dying)
					{
						list.Add(zombie);
					}
				}
				if (this.weaponData.AnimType == 8)
				{
					Vector3 position = this.firePos.position;
					foreach (Zombie zombie2 in list)
					{
						if (!string.IsNullOrEmpty(this.weaponData.BulletLinePrefab))
						{
							GameObject gameObject = PoolManager.Instance.BorrowResource(this.weaponData.BulletLinePrefab);
							gameObject.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[this.weaponData.BulletLinePrefab];
							gameObject.transform.parent = BattleScene.Instance.enemiesRoot;
							gameObject.transform.position = Vector3.zero;
							Vector2 vector = zombie2.transform.position - position;
							// 57.29578 converts radians to degrees. Dividing by 4.3 stretches the
							// beam sprite to the length of the segment.
							float f = Mathf.Atan2(vector.y, vector.x) * 57.29578f;
							gameObject.transform.rotation = Quaternion.AngleAxis(f, Vector3.forward);
							gameObject.transform.localScale = new Vector3(vector.magnitude / 4.3f, 1f, 1f);
							gameObject.transform.position = position;
							// For AnimType 8 the beam chains, so each segment starts at the last
							// target it hit.
							position = zombie2.transform.position;
						}
					}
				}
				foreach (Zombie zombie3 in list)
				{
					zombie3.TakeDamage(this.DamageCorrection() * 3f, this.weaponData.AttackType);
					zombie3.AddExtraPrefab(PoolManager.Hit_fly_1_aFilePath, Vector3.zero, 0f, 1f, null, null);
				}
				break;
			}
			}
		}
		else
		{
			if (!string.IsNullOrEmpty(bulletPrefab))
			{
				Transform transform = PoolManager.Instance.BorrowResource(bulletPrefab).transform;
				BattleScene.Instance.enemiesRoot.AttachChild(transform, false);
				Bullet component = transform.GetComponent<Bullet>();
				transform.position = this.firePos.position;
				// Adds a random spread of up to ±BulletYOffset degrees.
				transform.localEulerAngles = new Vector3(0f, 0f, (UnityEngine.Random.value - 0.5f) * 2f * this.weaponData.BulletYOffset);
				transform.localScale = component.defaultlocalScale * this.hero.transform.localScale.x / this.hero.defaultlocalScale.x;
				component.attackType = this.weaponData.AttackType;
				component.hitSound = this.weaponData.HitSoundPath;
				component.damage = this.DamageCorrection();
				component.maxDistance = this.weaponData.BulletsMaxRange;
				component.moveSpeed = new Vector2(this.weaponData.BulletsSpeed * (this.hero.Flipped ? -1 : 1), 0f);
				component.FreezingTime = this.weaponData.FreezingTime;
				component.Knockback = float.Parse(this.weaponData.Knockback);
				component.damageRange = new Vector2(this.weaponData.RangeX, this.weaponData.RangeY);
				component.SetFlipped(!this.hero.Flipped);
				component._weapon = this;
				component.Init(PoolManager.Instance._resourcePool[bulletPrefab]);
				BattleScene.Instance._fireCounter++;
				return;
			}
			// Hit-scan shots are keyed by forward distance plus y*0.001, so nearer targets are hit
			// first. Ties with an equal key are dropped.
			SortedList<float, Character> sortedList = new SortedList<float, Character>();
			Character[] array = null;
			if (this.hero is Hero)
			{
				array = BattleScene.Instance.GetEnemies();
			}
			else
			{
				array = new Character[]
				{
					BattleScene.Instance.hero
				};
			}
			foreach (Character character in array)
			{
				if (!character.Dying)
				{
					if (!character.CompareTag("Fence"))
					{
						Vector3 vector2 = character.transform.position - this.hero.transform.position;
						if (this.hero.Flipped)
						{
							vector2.x = -vector2.x;
						}
						float num = character.colliderBorder.x * character.transform.localScale.x;
						float num2 = character.colliderBorder.y * character.transform.localScale.y;
						float num3 = this.hero.colliderBorder.x * this.hero.transform.localScale.x;
						float num4 = this.hero.colliderBorder.y * this.hero.transform.localScale.y;
						float num5 = this.weaponData.RangeX + num + num3;
						float num6 = this.weaponData.RangeY + num2 + num4;
						// Only targets in front count, after x is mirrored for a flipped hero.
						if (!(vector2.x < 0f))
						{
							if (vector2.x <= num5 && Mathf.Abs(vector2.y) <= num6)
							{
								AudioManager.PlaySound(this.weaponData.HitSoundPath, 0.1f);
								if (!sortedList.ContainsKey(vector2.x + vector2.y * 0.001f))
								{
									sortedList.Add(vector2.x + vector2.y * 0.001f, character);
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
				Vector3 position2 = this.firePos.position;
				foreach (KeyValuePair<float, Character> keyValuePair in sortedList)
				{
					if (!string.IsNullOrEmpty(this.weaponData.BulletLinePrefab))
					{
						GameObject gameObject2 = PoolManager.Instance.BorrowResource(this.weaponData.BulletLinePrefab);
						gameObject2.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[this.weaponData.BulletLinePrefab];
						gameObject2.transform.parent = BattleScene.Instance.enemiesRoot;
						gameObject2.transform.position = Vector3.zero;
						Vector2 vector3 = keyValuePair.Value.transform.position - position2;
						float f2 = Mathf.Atan2(vector3.y, vector3.x) * 57.29578f;
						gameObject2.transform.rotation = Quaternion.AngleAxis(f2, Vector3.forward);
						gameObject2.transform.localScale = new Vector3(vector3.magnitude / 4.3f, 1f, 1f);
						gameObject2.transform.position = position2;
						position2 = keyValuePair.Value.transform.position;
					}
				}
			}
			float num7 = 0f;
			float num8 = this.weaponData.RangeX;
			foreach (KeyValuePair<float, Character> keyValuePair2 in sortedList)
			{
				if (Util.GetOriginalID(this.hero.id) == 2 && UnityEngine.Random.value < DataManager.Heroes.GetObject(this.hero.id).SkillParameter && keyValuePair2.Value is Zombie && keyValuePair2.Value.defenceType != 4)
				{
					((Zombie)keyValuePair2.Value).HeadBoom();
				}
				float num9 = this.DamageCorrection() - num7;
				// Damage falls off with distance. For example, with 100 damage, Attenuation 0.5,
				// key 2 and RangeX 4, 100 - 100*0.5*2/4 gives 75.
				num9 -= num9 * this.weaponData.Attenuation * keyValuePair2.Key / this.weaponData.RangeX;
				if (num9 < 1f)
				{
					// Damage below 1 stops the pierce, and no targets further out are hit.
					break;
				}
				keyValuePair2.Value.TakeDamage(num9, this.weaponData.AttackType);
				if (!string.IsNullOrEmpty(this.weaponData.HitEffectPrefab) && keyValuePair2.Value.hitEffectPos != null)
				{
					Transform transform2 = keyValuePair2.Value.hitEffectPos.FindChild(this.weaponData.HitEffectPrefab);
					if (transform2 == null)
					{
						transform2 = PoolManager.Instance.BorrowResource("Prefab/Weapons/HitEffect/" + this.weaponData.HitEffectPrefab).transform;
						transform2.name = this.weaponData.HitEffectPrefab;
						transform2.parent = keyValuePair2.Value.hitEffectPos;
						transform2.localPosition = Vector3.zero;
					}
					transform2.gameObject.SetActive(false);
					transform2.gameObject.SetActive(true);
				}
				keyValuePair2.Value.Freeze(this.weaponData.FreezingTime);
				keyValuePair2.Value.Knockback(float.Parse(this.weaponData.Knockback));
				num8 = keyValuePair2.Key;
				// Each target absorbs (1 - Piercing) of the damage it took. With Piercing 1 there
				// is no loss.
				num7 += num9 * (1f - this.weaponData.Piercing);
			}
			// A chained beam that hit something has already drawn its segments, so the straight
			// beam is skipped.
			if (this.weaponData.AnimType == 8)
			{
				if (sortedList.Count > 0)
				{
					return;
				}
			}
			if (!string.IsNullOrEmpty(this.weaponData.BulletLinePrefab))
			{
				GameObject gameObject3 = PoolManager.Instance.BorrowResource(this.weaponData.BulletLinePrefab);
				gameObject3.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[this.weaponData.BulletLinePrefab];
				gameObject3.transform.parent = BattleScene.Instance.enemiesRoot;
				gameObject3.transform.position = Vector3.zero;
				gameObject3.transform.rotation = Quaternion.identity;
				if (this.hero.Flipped)
				{
					gameObject3.transform.Rotate(0f, 180f, 0f);
				}
				gameObject3.transform.position = this.firePos.position;
				// The straight beam reaches to the last target hit, or to RangeX when nothing was
				// hit.
				gameObject3.transform.localScale = new Vector3(num8 * 0.2f, gameObject3.transform.localScale.y);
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
			Character hero = this.hero;
			float num = 0.2f + (float)Util.GetLevel(hero.id) / 200f;
			if (hero.life / hero.lifeMax < num)
			{
				return this.weaponData.Damage * (1f + DataManager.Heroes.GetObject(hero.id).SkillParameter);
			}
		}
		return this.weaponData.Damage;
	}
}
