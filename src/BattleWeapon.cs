/// <summary>
/// 一把带进战斗的武器：当前弹匣里的子弹和剩余弹匣数（含当前这一个）。
/// </summary>
public class BattleWeapon
{
    public int WeaponId;
    public int Ammo;
    public int AmmoBox;
}
