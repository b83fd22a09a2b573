/// <summary>
/// One row of the weapon upgrade table (WeaponUpgrades.csv): a weapon id that can still be upgraded.
/// </summary>
public class WeaponUpgradeData
{
    public int Id;
}
