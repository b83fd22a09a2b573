/// <summary>
/// The uncle zombie kind; it behaves as an ordinary zombie.
/// </summary>
public class ZombieUncle : Zombie
{
}
