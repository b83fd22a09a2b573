/*
 * Gives the rest of the game its data tables through static properties. Each property calls Load
 * with its own cache field, so a CSV is read and parsed at most once per run and the same
 * DataTable is handed out afterwards. Two tables are reached only through query methods: spawners
 * are filtered by level into a fresh table on each call, and attack/defence factors are looked up
 * by pair. Rows are shared class objects, so a change to a returned row is seen by every later
 * caller.
 */
using System.Collections.Generic;
using DataDict;
using UnityEngine;

/// <summary>
/// All of the game's data tables. Each table is read from the CSV at Data/&lt;table name&gt; in
/// Resources the first time it is used.
/// </summary>
public static class DataManager
{
    /// <summary>
    /// Null until the matching property or method first calls Load; from then on it holds the
    /// parsed table for the rest of the run.
    /// </summary>
    private static DataTable<LevelData> _levels;
    private static DataTable<HeroData> _heroes;
    private static DataTable<WeaponData> _weapons;
    private static DataTable<ZombieData> _zombies;
    private static DataTable<ZombieSkillData> _zombieSkills;
    private static DataTable<StreetData> _streetDatas;
    private static DataTable<LevelSpawnerData> _levelSpawners;
    private static DataTable<LevelRewardData> _levelRewards;
    private static DataTable<GiftData> _giftDatas;
    private static DataTable<ItemData> _itemDatas;
    private static DataTable<MechData> _mechs;
    private static DataTable<SlotData> _slotDatas;
    private static DataTable<EndSlotData> _endSlotDatas;
    private static DataTable<TaskData> _taskData;
    private static DataTable<HeroUpgradeData> _heroUpgrades;
    private static DataTable<WeaponUpgradeData> _weaponUpgrades;
    private static DataTable<AttackDefenceData> _attackDefence;

    public static DataTable<LevelData> Levels
    {
        get { return Load(ref _levels, "Levels"); }
    }

    public static DataTable<HeroData> Heroes
    {
        get { return Load(ref _heroes, "Heroes"); }
    }

    public static DataTable<WeaponData> Weapons
    {
        get { return Load(ref _weapons, "Weapons"); }
    }

    public static DataTable<ZombieData> Zombies
    {
        get { return Load(ref _zombies, "Zombies"); }
    }

    public static DataTable<ZombieSkillData> ZombieSkills
    {
        get { return Load(ref _zombieSkills, "ZombieSkills"); }
    }

    public static DataTable<StreetData> StreetDatas
    {
        get { return Load(ref _streetDatas, "Streets"); }
    }

    public static DataTable<LevelRewardData> LevelRewads
    {
        get { return Load(ref _levelRewards, "LevelRewards"); }
    }

    public static DataTable<GiftData> GiftDatas
    {
        get { return Load(ref _giftDatas, "Gifts"); }
    }

    public static DataTable<ItemData> ItemDatas
    {
        get { return Load(ref _itemDatas, "Items"); }
    }

    public static DataTable<MechData> Mechs
    {
        get { return Load(ref _mechs, "Mechs"); }
    }

    public static DataTable<SlotData> SlotDatas
    {
        get { return Load(ref _slotDatas, "Slots"); }
    }

    public static DataTable<EndSlotData> EndSlotDatas
    {
        get { return Load(ref _endSlotDatas, "EndSlots"); }
    }

    public static DataTable<TaskData> TaskData
    {
        get { return Load(ref _taskData, "Tasks"); }
    }

    public static DataTable<HeroUpgradeData> HeroUpgrades
    {
        get { return Load(ref _heroUpgrades, "HeroUpgrades"); }
    }

    public static DataTable<WeaponUpgradeData> WeaponUpgrades
    {
        get { return Load(ref _weaponUpgrades, "WeaponUpgrades"); }
    }

    /// <summary>
    /// A level's spawn points, in table order.
    /// </summary>
    public static DataTable<LevelSpawnerData> GetLevelSpawners(int levelId)
    {
        // The full spawner table is loaded once, but this filter runs on every call, scanning all
        // rows and keeping those of levelId in file order; a level with no rows yields an empty
        // table, not null.
        List<LevelSpawnerData> list = new List<LevelSpawnerData>();
        foreach (LevelSpawnerData data in Load(ref _levelSpawners, "LevelSpawners").Objects)
        {
            if (data.LevelId == levelId)
            {
                list.Add(data);
            }
        }
        // The new table indexes the same row objects by their Id, so GetObject on it finds only
        // this level's rows.
        return new DataTable<LevelSpawnerData>(list);
    }

    /// <summary>
    /// The damage factor of an attack type against a defence type; 1 when the table has no entry.
    /// </summary>
    public static float GetAttackDefenceFactor(int attackType, int defenceType)
    {
        // Linear scan where the first matching pair wins if the table repeats it; e.g. attack 2
        // against defence 5 with no such row falls through and yields the neutral 1.
        foreach (AttackDefenceData data in Load(ref _attackDefence, "AttackDefence").Objects)
        {
            if (data.AttackType == attackType && data.DefenceType == defenceType)
            {
                return data.Factor;
            }
        }
        return 1f;
    }

    /// <summary>
    /// The ref parameter lets one generic method fill whichever static cache field the caller
    /// passes: Load(ref _mechs, "Mechs") reads Resources/Data/Mechs and stores the table in _mechs.
    /// </summary>
    private static DataTable<T> Load<T>(ref DataTable<T> table, string tableName) where T : class, new()
    {
        if (table == null)
        {
            // Resources paths carry no file extension, so the CSV must be imported as a TextAsset
            // at Data/<tableName>.
            TextAsset asset = Resources.Load("Data/" + tableName) as TextAsset;
            table = DataTable<T>.Parse(asset.text);
        }
        return table;
    }
}
