/// <summary>
/// Human soldiers: zombie-driven characters of the soldier kind.
/// </summary>
public class Soldier : Zombie
{
}
