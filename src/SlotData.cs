/// <summary>
/// 商城老虎机奖励表（Slots.csv）的一行。Type 是 Fragment_Type 的碎片编号，ExtraData 是碎片 id。
/// </summary>
public class SlotData
{
    public int Id;
    public int Type;
    public int ExtraData;
}
