/// <summary>
/// Things that can be obtained (Util.GetItem).
/// </summary>
public enum Item_Type
{
    Gold,
    Gem,
    Weapon,
    Character,            // 英雄或机甲
    WeaponFragment,
    CharacterFragment,
    MechFragment,
}
