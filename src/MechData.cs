using UnityEngine;

/// <summary>
/// A row of the mech table (Mechs.csv).
/// </summary>
public class MechData
{
    public int Id;
    public string Name;
    public string PrefabPath;
    public GameObject HeadPrefab;
    public float LifeMax;
    public float MoveSpeed;
    public int WeaponId;
    public float MainBatteryDamage;
    public float MainBatteryCooldown;
    public int FragmentTotal;
    public int PriceGold;
    public int PriceGem;
}
