/// <summary>
/// A row of the gift pack table (Gifts.csv). Gift1ExtraData is a weapon id, Gift2ExtraData a
/// character id.
/// </summary>
public class GiftData
{
    public int Id;
    public int Type;
    public int Gift1ExtraData;
    public int Gift2ExtraData;
}
