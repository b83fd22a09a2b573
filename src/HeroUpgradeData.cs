/// <summary>
/// 英雄升级表（HeroUpgrades.csv）的一行：Id 可以升级到 NextId，花费 Gold。
/// </summary>
public class HeroUpgradeData
{
    public int Id;
    public int NextId;
    public int Gold;
}
