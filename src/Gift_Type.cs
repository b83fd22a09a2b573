/// <summary>
/// Gift pack type (GiftData.Type).
/// </summary>
public enum Gift_Type
{
    武器 = 4,
}
