/// <summary>
/// Zombie behaviour modes.
/// </summary>
public enum ZombieAttackMode
{
    Free,         // 自由游荡
    Active,       // 目标进入 4 米内才行动
    Guard,        // 目标不在视野内时睡觉
    Passive,      // 睡觉，受到伤害才醒
    Attacking,    // 追击
    Break,        // 被打晕
}
