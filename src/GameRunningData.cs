/*
 * Holds the whole player save as one object of public fields. Instance creates it lazily, either
 * from JSON in PlayerPrefs or by building a new player, and Save writes it back as JSON. Field
 * changes live only in memory until Save runs. SaveData, LoadData and the weapon-ammo methods keep
 * single values under their own keys, so those persist without calling Save.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The player's save. Read from PlayerPrefs on first use (a new player if there is no save); Save()
/// writes the whole of it back. Also holds loose data stored by key, and each weapon's ammo.
/// </summary>
public class GameRunningData
{
    private const string SaveKey = "GameRunningData";
    /// <summary>
    /// System.Text.Json skips fields by default; IncludeFields is needed because all of this save
    /// data is held in public fields.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { IncludeFields = true };
    private static GameRunningData _instance;

    public static GameRunningData Instance
    {
        get
        {
            if (_instance == null)
            {
                if (PlayerPrefs.HasKey(SaveKey))
                {
                    _instance = JsonSerializer.Deserialize<GameRunningData>(PlayerPrefs.GetString(SaveKey), JsonOptions);
                }
                else
                {
                    // A new player exists only in memory; nothing is written to PlayerPrefs until
                    // Save is called.
                    _instance = NewPlayer();
                }
            }
            return _instance;
        }
    }

    // 金币、钻石
    public int GoldSize;
    public int GemSize;
    // 当前英雄（原始 id）和上一局出战的英雄
    public int HeroId;
    public int LevelHeroId;
    // 要进入的关卡和已通关的最高关卡
    public int LevelId;
    public int CurrLevel;
    public bool LastResult;
    public bool isGuide;
    public float soundVolume;
    public int GrenadesCount;
    public int MedicalCount;
    public bool LuckyGiftIsBuy;
    // 结算面板上买下的武器和英雄，没有为 -1
    public int BuyWeaponID;
    public int BuyHeroID;
    // 拥有的英雄和机甲、武器（原始 id）
    public List<int> CharactersBuyFlag;
    public List<int> WeaponsBuyFlag;
    // 原始 id -> 当前升级到的 id
    public Dictionary<int, int> WeaponsUpgradesFlag;
    public Dictionary<int, int> HerosUpgradesFlag;
    // 出战的四把武器
    public BattleWeapon[] Weapons;
    // 原始 id -> 碎片；机甲碎片也在 HeroFragments 里
    public Dictionary<int, Fragment> HeroFragments;
    public Dictionary<int, Fragment> WeaponFragments;
    // 普通关卡的最高评分、已通关的挑战关卡
    public Dictionary<int, int> LevelScore;
    public List<int> TJLScore;
    // 每日任务 id -> 完成次数
    public Dictionary<int, int> DailyTask;
    public List<int> FinishedGuideZoneID;
    // 成就
    public int AchievementKill;
    public int AchievementBoss;
    public float AchievementPlayTime;

    private static GameRunningData NewPlayer()
    {
        // Building a new player loads the Heroes table; hero 1's favourite weapon fills both the
        // owned list and the first battle slot.
        int favoriteWeapon = DataManager.Heroes.GetObject(1).FavoriteWeaponID;
        GameRunningData data = new GameRunningData();
        data.GoldSize = 1000;
        data.GemSize = 50;
        data.HeroId = 1;
        data.LevelHeroId = 1;
        data.LevelId = -1;
        data.CurrLevel = -1;
        data.isGuide = true;
        data.soundVolume = 1f;
        data.GrenadesCount = 3;
        data.MedicalCount = 3;
        data.BuyWeaponID = -1;
        data.BuyHeroID = -1;
        data.CharactersBuyFlag = new List<int> { 1 };
        // 英雄 1 喜爱的武器和一把步枪
        data.WeaponsBuyFlag = new List<int> { favoriteWeapon, 1 };
        data.WeaponsUpgradesFlag = new Dictionary<int, int>();
        data.HerosUpgradesFlag = new Dictionary<int, int>();
        // Four battle slots; only the first two are filled here, and the others stay null.
        data.Weapons = new BattleWeapon[4];
        data.Weapons[0] = new BattleWeapon() { WeaponId = favoriteWeapon, Ammo = 100, AmmoBox = 4 };
        data.Weapons[1] = new BattleWeapon() { WeaponId = 16, Ammo = 100, AmmoBox = 4 };    // 太刀
        data.HeroFragments = new Dictionary<int, Fragment>();
        data.WeaponFragments = new Dictionary<int, Fragment>();
        data.LevelScore = new Dictionary<int, int>();
        data.TJLScore = new List<int>();
        data.DailyTask = new Dictionary<int, int> { { 8, 0 }, { 9, 0 }, { 10, 0 } };
        data.FinishedGuideZoneID = new List<int>();
        return data;
    }

    public static void Save()
    {
        // Serializing Instance means a Save made before anything else has read the save first
        // loads or creates it.
        PlayerPrefs.SetString(SaveKey, JsonSerializer.Serialize(Instance, JsonOptions));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stores an int, bool, float or string under a key.
    /// </summary>
    public static void SaveData<T>(string key, T value)
    {
        object v = value;
        if (v is int)
        {
            PlayerPrefs.SetInt(key, (int)v);
        }
        else if (v is bool)
        {
            // Bools are stored as ints 1 and 0, which LoadData<bool> reads back by comparing with
            // 1.
            PlayerPrefs.SetInt(key, (bool)v ? 1 : 0);
        }
        else if (v is float)
        {
            PlayerPrefs.SetFloat(key, (float)v);
        }
        else
        {
            // Any other type is stored as its ToString text, so it can only be read back with
            // LoadData<string>.
            PlayerPrefs.SetString(key, v.ToString());
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads an int, bool, float or string by key; returns defaultValue if nothing was stored.
    /// </summary>
    public static T LoadData<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            // The key is read with the getter chosen by T, so the T used when saving must be used
            // again; SaveData(key, 30) then LoadData(key, 0) gives 30, and before any save it
            // gives the default 0.
            return defaultValue;
        }
        object v;
        if (typeof(T) == typeof(int))
        {
            v = PlayerPrefs.GetInt(key);
        }
        else if (typeof(T) == typeof(bool))
        {
            v = PlayerPrefs.GetInt(key) == 1;
        }
        else if (typeof(T) == typeof(float))
        {
            v = PlayerPrefs.GetFloat(key);
        }
        else
        {
            v = PlayerPrefs.GetString(key);
        }
        // For a T other than int, bool, float or string, the stored string cannot be cast to T and
        // this cast throws.
        return (T)v;
    }

    /// <summary>
    /// The saved ammo ("magazine ammo,magazine count"); full if nothing was saved.
    /// </summary>
    public static BattleWeapon LoadWeaponAmmo(int weaponId)
    {
        BattleWeapon weapon = new BattleWeapon() { WeaponId = weaponId };
        string key = "WeaponAmmo_" + weaponId;
        // With no saved entry the weapon starts full, holding the table's AmmoCapacity loaded and
        // AmmoBoxMax boxes.
        if (!PlayerPrefs.HasKey(key))
        {
            WeaponData data = DataManager.Weapons.GetObject(weaponId);
            weapon.Ammo = data.AmmoCapacity;
            weapon.AmmoBox = data.AmmoBoxMax;
        }
        else
        {
            // SaveWeaponAmmo writes "Ammo,AmmoBox", so a stored "25,2" reads back as 25 rounds
            // loaded and 2 boxes.
            int[] ammo = Util.GetIntArrayFromString(PlayerPrefs.GetString(key), ',');
            weapon.Ammo = ammo[0];
            weapon.AmmoBox = ammo[1];
        }
        return weapon;
    }

    public static void SaveWeaponAmmo(BattleWeapon weapon)
    {
        // Written and flushed at once, apart from Save, so ammo persists even when the main save
        // is never written.
        PlayerPrefs.SetString("WeaponAmmo_" + weapon.WeaponId, weapon.Ammo + "," + weapon.AmmoBox);
        PlayerPrefs.Save();
    }
}
