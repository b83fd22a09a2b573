/// <summary>
/// Hero states.
/// </summary>
public enum HeroState
{
    Other,           // 正常
    Appearing,       // 出场
    Rolling,         // 翻滚或冲刺
    KnockBacking,    // 被击退
}
