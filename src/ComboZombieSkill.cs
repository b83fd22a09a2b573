/// <summary>
/// A skill that may follow another: _Probability percent chance that _zombieSkill casts next.
/// </summary>
public class ComboZombieSkill
{
    public int _Probability;
    public ZombieSkill _zombieSkill;
}
