/// <summary>
/// 特殊伤害来源，和武器的攻击类型共用一个编号空间。
/// </summary>
public enum GoodsType
{
    HERO = 1,            // 英雄自身
    GREENMONSTER = 9,    // 屠夫的绿色毒液
}
