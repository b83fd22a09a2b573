/// <summary>
/// Weapon kind (WeaponData.WeaponType).
/// </summary>
public enum WeaponType
{
    Gun = 1,      // 枪械
    Knife = 2,    // 太刀
}
