/// <summary>
/// 刷怪表（LevelSpawners.csv）的一行：英雄走到 TriggerX 后，在 (X, Y) 每隔 Interval 秒刷一只，共 Count 只。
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
