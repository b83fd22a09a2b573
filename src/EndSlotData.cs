/// <summary>
/// A row of the level-clear draw table (EndSlots.csv). Id is the level id, Type is a Fragment_Type
/// fragment code and ExtraData is the fragment id.
/// </summary>
public class EndSlotData
{
    public int Id;
    public int Type;
    public int ExtraData;
}
