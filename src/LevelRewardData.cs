/// <summary>
/// A row of the level reward table (LevelRewards.csv): the rewards and fragment drops for one score
/// in one level.
/// </summary>
public class LevelRewardData
{
    public int Id;
    public int LevelId;
    public int Score;
    public int Gold;
    public int Gem;
    public int LootHeroFragment;
    public int LootHeroFragmentAmount;
    public float LootHeroFragmentProbability;
    public int LootWeaponFragment;
    public int LootWeaponFragmentAmount;
    public float LootWeaponFragmentProbability;
    public int LootMechFragment;
    public int LootMechFragmentAmount;
    public float LootMechFragmentProbability;
}
