/// <summary>
/// Special damage sources; they share one numbering space with weapon attack types.
/// </summary>
public enum GoodsType
{
    HERO = 1,            // 英雄自身
    GREENMONSTER = 9,    // 屠夫的绿色毒液
}
