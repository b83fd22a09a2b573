/// <summary>
/// Defence type. In the data tables 4 means a boss and 8 a lightning zombie, so the values here
/// must avoid them.
/// </summary>
public enum DefenceType
{
    HUMAN = 5,       // 人类士兵（补给兵），不能被灼伤
    RANDOM_D = 6,    // 手雷只造成很少的百分比伤害
}
