/// <summary>
/// 攻击类型。武器和子弹的攻击类型与防御类型一起查克制系数（DataManager.GetAttackDefenceFactor）。
/// </summary>
public enum AttackType
{
    COMMON = 0,    // 普通攻击
}
