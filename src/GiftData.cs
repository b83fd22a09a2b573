/// <summary>
/// 礼包表（Gifts.csv）的一行。Gift1ExtraData 是武器 id，Gift2ExtraData 是角色 id。
/// </summary>
public class GiftData
{
    public int Id;
    public int Type;
    public int Gift1ExtraData;
    public int Gift2ExtraData;
}
