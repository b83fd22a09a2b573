/// <summary>
/// A row of the level table (Levels.csv). Ids of 0 or less are story levels, above 50 challenge
/// levels; Type 1 is a normal level, 2 an elite level.
/// </summary>
public class LevelData
{
    public int Id;
    public int Type;
    public int ZoneId;
    public string StreetName;
    public int StreetId;
    public float StartX;
    // 每个阶段的地图右边界，逗号分隔，比击杀阶段多一项
    public string CameraRangeX;
    // Kill / Escape / Boss / Survive
    public string QuestObjectiveType;
    // 逗号分隔；击杀关卡是各阶段的累计击杀数，生存关卡是秒数
    public string QuestObjectiveTarget;
    // 击杀关卡的僵尸 id（0 表示任意），Boss 关卡的 Boss id
    public string QuestObjectiveParam;
    public string QuestStatusTextFormat;
    public int RecommendedFighting;
    public int ExtraFighting;
    public float LifeScale;
    public float DamageScale;
    public float SpeedScale;
    // 评星标准：剩余血量比例、用时（秒）、命中率
    public float ScoreLife;
    public float ScoreTime;
    public float ScoreHitRate;
    // 失败时推荐的武器和英雄
    public int Recommend1;
    public int Recommend2;
    public int Recommend3;
    public int RecommendHero1;
    public int RecommendHero2;
    public int RecommendHero3;
    // 复活后的轰炸机
    public int FighterBombCount;
    public float FighterStartBombTime;
    public float FighterBombCooldownTime;
    public float FighterBombDamage;
    public string MissionTips;
}
