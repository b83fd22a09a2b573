using UnityEngine;

/// <summary>
/// A row of the weapon table (Weapons.csv). An upgraded weapon's id is original id * 100 + level.
/// </summary>
public class WeaponData : WeaponSimpleData
{
    public string PrefabPath;
    public GameObject IconPrefab;
    public int WeaponType;
    // 弹匣容量：小于 0 是太刀，0 是无限子弹
    public int AmmoCapacity;
    public int AmmoBoxMax;
    public int Quality;
    public int DisplayIndex;
    public int PriceGold;
    public int PriceGems;
    public int PriceMoney;
    public int UnlockLevel;
    public int UnlockGold;
    public int UnlockGems;
    public bool TriggerFireByAnimation;
    public string EquipSoundPath;
    public string OutOfAmmoSoundPath;
}
