/// <summary>
/// A row of the shop slot-machine reward table (Slots.csv). Type is a Fragment_Type fragment code,
/// ExtraData the fragment id.
/// </summary>
public class SlotData
{
    public int Id;
    public int Type;
    public int ExtraData;
}
