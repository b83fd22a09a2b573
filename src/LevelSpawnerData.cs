/// <summary>
/// A row of the spawner table (LevelSpawners.csv): once the hero reaches TriggerX, one is spawned
/// at (X, Y) every Interval seconds, Count in all.
/// </summary>
public class LevelSpawnerData
{
    public int Id;
    public int LevelId;
    public int ZombieId;
    public string PrefabPath;
    public float X;
    public float Y;
    public int Count;
    public float Interval;
    public float TriggerX;
    // 本局是否启用这个刷怪点的几率
    public float Probability;
}
