using UnityEngine;

/// <summary>
/// A row of the hero table (Heroes.csv). An upgraded hero's id is the original id * 100 + level.
/// </summary>
public class HeroData
{
    public int Id;
    public string Name;
    public string PrefabPath;
    public GameObject HeadPrefab;
    public int FavoriteWeaponID;
    public int DisplayIndex;
    // 英雄技能参数：1 号回血比例，2 号爆头几率，3 号残血加成
    public float SkillParameter;
    public int FragmentTotal;
    public int PriceGold;
    public int PriceGem;
    public int PriceMoney;
    public float RollCoolDown;
    public float RollSpeedScaleCorrection;
    public float PrefabScale;
    public float MoveSpeed;
    public float LifeMax;
    public float Armor;
    // 使用喜爱武器时的伤害加成
    public float WeaponBuff;
    public string HurtSoundPath;
    public string DieSoundPath;
}
