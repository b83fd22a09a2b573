/// <summary>
/// 一个价格：金币和钻石。
/// </summary>
public class PriceItem
{
    public int GoldSize;
    public int GemSize;
}
