/// <summary>
/// 碎片类型。Hero/Weapon/Mech 选择碎片存放的位置；HeroFramgent/WeaponFramgent 是老虎机和抽奖表里的类型编号。
/// </summary>
public enum Fragment_Type
{
    Hero,
    Weapon,
    Mech,
    HeroFramgent = 11,      // 英雄（机甲）DNA
    WeaponFramgent = 12,    // 武器零件
}
