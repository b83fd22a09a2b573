/// <summary>
/// 武器升级表（WeaponUpgrades.csv）的一行：Id 可以升级到 NextId，花费 Gold。
/// </summary>
public class WeaponUpgradeData
{
    public int Id;
    public int NextId;
    public int Gold;
}
