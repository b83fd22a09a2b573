/// <summary>
/// Attack type. A weapon's or bullet's attack type is looked up together with the defence type to
/// get the damage factor (DataManager.GetAttackDefenceFactor).
/// </summary>
public enum AttackType
{
    COMMON = 0,    // 普通攻击
}
