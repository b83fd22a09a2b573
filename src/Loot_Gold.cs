using UnityEngine;

/// <summary>
/// Gold coin: picked up into the battle's gold.
/// </summary>
public class Loot_Gold : Loot
{
    protected override void PickUp()
    {
        base.PickUp();
        BattleScene.Instance.AddGold((int)value);
    }

    /// <summary>
    /// Flies the coin to the gold icon on screen, where it is collected.
    /// </summary>
    public void GoldInScreen(Vector3 targetPos, float speed)
    {
        HeroIsTarget = false;
        this.targetPos = targetPos;
        attachDistance = float.MaxValue;
        attachSpeed = speed;
    }
}
