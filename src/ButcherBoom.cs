/*
 * Hurts the hero when OnAttack is called, if the hero is inside a box around this object, unless
 * the battle is complete or there is no hero.
 */
using UnityEngine;

public class ButcherBoom : ZombieBlood
{
    public float GreenDamageScale;
    public float attackRangeX;
    public float attackRangeY;
    public void OnAttack()
    {
        if (BattleScene.Instance.isComplete)
            return;
        if (BattleScene.Instance.hero == null)
            return;
        Vector3 delta = BattleScene.Instance.hero.transform.position - transform.position;
        // The box check is per axis. Example: with ranges 1 and 0.5, a hero 0.8 right and 0.6 up
        // is out of reach.
        if (Mathf.Abs(delta.x) <= attackRangeX &&   Mathf.Abs(delta.y)<= attackRangeY)
        {
            BattleScene.Instance.hero.TakeDamageByScale(GreenDamageScale, (int)GoodsType.GREENMONSTER);
        }
    }
}
