/// <summary>
/// The data a weapon model fires with. Weapon table rows (WeaponData) inherit it and are handed
/// straight to Weapon.updateUI on equip.
/// </summary>
public class WeaponSimpleData
{
    public int Id;
    public string Name;
    public float Cooldown;
    public float Damage;
    public int AnimType;
    public int AttackType;
    // 子弹预制体；为空时是即时命中
    public string BulletPrefab;
    // 弹道或光束预制体
    public string BulletLinePrefab;
    public float BulletsSpeed;
    public float BulletsMaxRange;
    // 子弹随机偏转角度（度）
    public float BulletYOffset;
    // 枪口火焰，逗号分隔
    public string FirePrefabName;
    public string HitEffectPrefab;
    public string FireSoundPath;
    public string HitSoundPath;
    public float RangeX;
    public float RangeY;
    // 距离衰减和穿透
    public float Attenuation;
    public float Piercing;
    public float FreezingTime;
    // 击退距离；太刀为每种招式一个，逗号分隔
    public string Knockback;
}
