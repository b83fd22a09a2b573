/*
 * Sets up a weapon by its level and works out its damage multiplier. updateUI picks the fire point
 * and shows the level-gated objects, then runs the base refresh. DamageCorrection takes the base
 * multiplier and scales it by a zombie holder's LevelDamageScale. For a Hero holder it applies the
 * battle's fighting buff instead, plus a favourite-weapon bonus.
 */
using UnityEngine;

public class Weapon_Hero : Weapon {

	public GameObject[] level1;
	public GameObject[] level2;
	public Transform[] firePoses;

    public override void updateUI(WeaponSimpleData weaponData)
    {
        // One level value decides both the fire point and which level-gated objects are visible.
        int lv = Util.GetLevel(weaponData.Id);
        if (firePoses != null && firePoses.Length > 0)
        {
            // Levels up to 10 use fire point 0. Levels 11 to 20 use fire point 1 if it exists;
            // otherwise firePos keeps whatever it held before. Above 20 the last fire point is
            // used, so level 25 with three points picks index 2.
            if (lv <= 10)
            {
                firePos = firePoses[0];

            }
            else if (lv > 10 && lv <= 20)
            {
                if (firePoses.Length > 1)
                {
                    firePos = firePoses[1];
                }

            }
            else if (lv > 20)
            {
                firePos = firePoses[firePoses.Length - 1];

            }
        }
        // level1 objects appear from level 11 and level2 objects from level 21, so a level 15
        // weapon shows only level1.
        foreach (GameObject obj in level1)
        {
            obj.SetActive(lv > 10);
        }
        foreach (GameObject obj in level2)
        {
            obj.SetActive(lv > 20);
        }
        base.updateUI(weaponData);
    }

    public override float DamageCorrection()
    {
        float fCorrection = base.DamageCorrection();
        // A zombie holder gets only its level damage scale and never the fighting buff or the
        // favourite bonus.
        if (hero is Zombie)
        {
            Zombie zhero = hero as Zombie;
            return fCorrection * zhero.LevelDamageScale;
        }
        else
        {
            fCorrection *= (1f + BattleScene.Instance.FightingBuff);
            if (!string.IsNullOrEmpty(weaponData.BulletPrefab))
            {
                //枪械

            }
            else
            {
                // Without a bullet prefab, a weapon whose original id matches the hero's favourite
                // gains an extra weaponBuff fraction; e.g. 1.2 with weaponBuff 0.5 becomes 1.8.
                if (Util.GetOriginalID(weaponData.Id) == (hero as Hero).favoriteWeapon)
                {
                    fCorrection += fCorrection * (hero as Hero).weaponBuff;
                    //属性武器

                }
                else
                {
                    //  不操作

                }
            }
            return fCorrection;
        }
    }
}
