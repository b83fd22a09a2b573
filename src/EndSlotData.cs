/// <summary>
/// 通关抽奖表（EndSlots.csv）的一行。Id 是关卡 id，Type 是 Fragment_Type 的碎片编号，ExtraData 是碎片 id。
/// </summary>
public class EndSlotData
{
    public int Id;
    public int Type;
    public int ExtraData;
}
