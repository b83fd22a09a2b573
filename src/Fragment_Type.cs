/// <summary>
/// Fragment type. Hero/Weapon/Mech choose where the fragments are stored;
/// HeroFramgent/WeaponFramgent are the type codes used in the slot-machine and draw tables.
/// </summary>
public enum Fragment_Type
{
    Hero,
    Weapon,
    Mech,
    HeroFramgent = 11,      // 英雄（机甲）DNA
    WeaponFramgent = 12,    // 武器零件
}
