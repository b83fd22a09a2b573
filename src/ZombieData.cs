/// <summary>
/// A row of the zombie table (Zombies.csv). Traps use this table too: BulletSpeed is their damage
/// ratio against zombies, and MoveSpeed 1 places them at the hero's feet.
/// </summary>
public class ZombieData
{
    public int Id;
    public string Name;
    public int ZombieLevel;
    public int DefenceType;
    public float LifeMax;
    // Boss 血条的段数
    public int LifeSplit;
    public float Damage;
    public float MoveSpeed;
    public float AttackRangeX;
    public float AttackRangeY;
    public float AttackInterval;
    public float ViewRange;
    public float AppearTime;
    public float FreezeTimeScale;
    public float KnockDistanceScale;
    public float PrefabScale;
    public int Gold;
    public int BreakHitTime;
    // 是否按关卡调整属性
    public bool LevelControl;
    public string ArmorPath;
    public string BulletPath;
    public float BulletSpeed;
    public float BulletMaxDistance;
    public string DieRemainsPrefab;
    public string HurtSoundPath;
    public string AttackSoundPath;
    public string DieSoundPath;
    public string StartChastSoundPath;
    // 技能 id，逗号分隔
    public string zombieSkillId;
}
