/// <summary>
/// A row of the zombie skill table (ZombieSkills.csv).
/// </summary>
public class ZombieSkillData
{
    public int Id;
    public string PrefabPath;
    // 组合技能 id 和触发几率（百分比），逗号分隔，一一对应
    public string ComboSkillId;
    public string ComboProbability;
}
