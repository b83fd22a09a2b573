/// <summary>
/// 街道表（Streets.csv）的一行：一条街道某一层（Type）的一种景物。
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
