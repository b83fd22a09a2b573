/// <summary>
/// A weapon taken into battle: the bullets in the current magazine and the magazines left
/// (including the current one).
/// </summary>
public class BattleWeapon
{
    public int WeaponId;
    public int Ammo;
    public int AmmoBox;
}
