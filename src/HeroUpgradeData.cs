/// <summary>
/// One row of the hero upgrade table (HeroUpgrades.csv): a hero id that can still be upgraded.
/// </summary>
public class HeroUpgradeData
{
    public int Id;
}
