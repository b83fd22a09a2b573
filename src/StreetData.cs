/// <summary>
/// A row of the street table (Streets.csv): one kind of scenery on one layer (Type) of a street.
/// </summary>
public class StreetData
{
    public int Id;
    public int StreetId;
    public int Type;
    public string Prefab;
    public float MinSpacing;
    public float MaxSpacing;
    public float InitX;
    public int InitGenerates;
    public float MinY;
    public float MaxY;
    // 随摄像机移动的比例（视差）
    public float MoveSpeed;
    public float MoveSpeedY;
}
