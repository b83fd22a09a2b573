/// <summary>
/// 道具表（Items.csv）的一行：1 医疗包（Parameter 回血比例），2 手雷（Parameter 伤害，RangeX/RangeY 爆炸范围）。
/// </summary>
public class ItemData
{
    public int Id;
    public string Name;
    public float Parameter;
    public float RangeX;
    public float RangeY;
}
