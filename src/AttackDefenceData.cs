/// <summary>
/// 攻防克制表（AttackDefence.csv）的一行：攻击类型打在防御类型上的伤害系数。
/// </summary>
public class AttackDefenceData
{
    public int Id;
    public int AttackType;
    public int DefenceType;
    public float Factor;
}
