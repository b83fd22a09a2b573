/// <summary>
/// 关卡奖励表（LevelRewards.csv）的一行：某关某个评分的奖励和碎片掉落。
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
