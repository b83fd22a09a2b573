/// <summary>
/// A row of the item table (Items.csv): 1 medical kit (Parameter is the heal ratio), 2 grenade
/// (Parameter is the damage, RangeX/RangeY the blast range).
/// </summary>
public class ItemData
{
    public int Id;
    public string Name;
    public float Parameter;
    public float RangeX;
    public float RangeY;
}
