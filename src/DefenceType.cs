/// <summary>
/// 防御类型。数据表里 4 表示 Boss，8 表示闪电僵尸，所以这里的值要避开它们。
/// </summary>
public enum DefenceType
{
    HUMAN = 5,       // 人类士兵（补给兵），不能被灼伤
    RANDOM_D = 6,    // 手雷只造成很少的百分比伤害
}
