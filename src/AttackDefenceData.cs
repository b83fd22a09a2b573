/// <summary>
/// A row of the attack-defence table (AttackDefence.csv): the damage factor when an attack type
/// hits a defence type.
/// </summary>
public class AttackDefenceData
{
    public int Id;
    public int AttackType;
    public int DefenceType;
    public float Factor;
}
