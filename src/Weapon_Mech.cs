/*
 * A mech weapon's damage multiplier is the base correction times one plus the battle's current
 * fighting buff.
 */
using UnityEngine;

public  class Weapon_Mech : Weapon {

   

    public override float DamageCorrection()
    {
        float fCorrection = base.DamageCorrection();
        fCorrection *= (1f + BattleScene.Instance.FightingBuff);
        return fCorrection;
    }
}
