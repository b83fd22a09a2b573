using UnityEngine;

/// <summary>
/// Gem: picked up into the battle's gems.
/// </summary>
public class Loot_Gem : Loot
{
    protected override void PickUp()
    {
        base.PickUp();
        BattleScene.Instance.AddGem((int)value);
    }

    public void GemInScreen(Vector3 targetPos, float speed)
    {
        HeroIsTarget = false;
        this.targetPos = targetPos;
        attachDistance = float.MaxValue;
        attachSpeed = speed;
    }
}
