/// <summary>
/// The purchase record a billing callback hands on.
/// </summary>
public class BuyData
{
}
