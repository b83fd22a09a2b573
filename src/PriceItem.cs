/// <summary>
/// A price: gold and gems.
/// </summary>
public class PriceItem
{
    public int GoldSize;
    public int GemSize;
}
