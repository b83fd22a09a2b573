/// <summary>
/// 礼包类型（GiftData.Type）。
/// </summary>
public enum Gift_Type
{
    武器 = 4,
}
