using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 通用工具。id 规则：小于 100 的是 1 级的原始 id；升级后的 id = 原始 id * 100 + 等级（2503 = 25 号武器 3 级）。
/// </summary>
public static class Util
{
    // 挑战关卡的难度，每 10 关一档
    private static string[] TJLDegrees = new string[] { "普通", "困难", "噩梦" };

    public static int GetOriginalID(int id)
    {
        return id < 100 ? id : id / 100;
    }

    public static int GetLevel(int id)
    {
        return id < 100 ? 1 : id % 100;
    }

    /// <summary>
    /// 界面上显示的等级。
    /// </summary>
    public static int GetWeaponHeroLevelID(int id)
    {
        return GetLevel(id);
    }

    /// <summary>
    /// 这件武器（或英雄）在表里的最高等级。
    /// </summary>
    public static int GetMaxLevel(bool isWeapon, int id)
    {
        int originalId = GetOriginalID(id);
        int max = 0;
        if (isWeapon)
        {
            foreach (WeaponData data in DataManager.Weapons.Objects)
            {
                if (GetOriginalID(data.Id) == originalId)
                    max = Math.Max(max, GetLevel(data.Id));
            }
        }
        else
        {
            foreach (HeroData data in DataManager.Heroes.Objects)
            {
                if (GetOriginalID(data.Id) == originalId)
                    max = Math.Max(max, GetLevel(data.Id));
            }
        }
        return max;
    }

    /// <summary>
    /// 玩家把这件武器（或英雄）升到的 id；没有升级过就是传入的 id。
    /// </summary>
    public static int GetCurrMaxID(bool isWeapon, int id)
    {
        Dictionary<int, int> upgrades = isWeapon ? GameRunningData.Instance.WeaponsUpgradesFlag : GameRunningData.Instance.HerosUpgradesFlag;
        int currId;
        if (upgrades.TryGetValue(GetOriginalID(id), out currId))
            return currId;
        return id;
    }

    public static int[] GetIntArrayFromString(string s, char separator)
    {
        return Array.ConvertAll(GetStringArrayFromString(s, separator), item => int.Parse(item, CultureInfo.InvariantCulture));
    }

    public static float[] GetFloatArrayFromString(string s, char separator)
    {
        return Array.ConvertAll(GetStringArrayFromString(s, separator), item => float.Parse(item, CultureInfo.InvariantCulture));
    }

    public static string[] GetStringArrayFromString(string s, char separator)
    {
        if (string.IsNullOrEmpty(s))
            return new string[0];
        return s.Split(separator);
    }

    public static PriceItem GetWeaponPrice(WeaponData data)
    {
        return new PriceItem() { GoldSize = data.PriceGold, GemSize = data.PriceGems };
    }

    public static PriceItem GetHeroPrice(HeroData data)
    {
        return new PriceItem() { GoldSize = data.PriceGold, GemSize = data.PriceGem };
    }

    public static PriceItem GetMechPrice(MechData data)
    {
        return new PriceItem() { GoldSize = data.PriceGold, GemSize = data.PriceGem };
    }

    public static bool CanBuy(int gold, int gem)
    {
        return GameRunningData.Instance.GoldSize >= gold && GameRunningData.Instance.GemSize >= gem;
    }

    public static bool IsHaveWeapon(int id)
    {
        return GameRunningData.Instance.WeaponsBuyFlag.Contains(GetOriginalID(id));
    }

    public static bool IsHaveHeroOrMech(int id)
    {
        return GameRunningData.Instance.CharactersBuyFlag.Contains(GetOriginalID(id));
    }

    public static bool IsZombie(Character c)
    {
        return c is Zombie;
    }

    /// <summary>
    /// 获得物品。count 为负数时扣除（金币、钻石、英雄和机甲碎片）；save 为 true 时存档。
    /// </summary>
    public static void GetItem(Item_Type type, int id, float count, bool save = false)
    {
        GameRunningData data = GameRunningData.Instance;
        switch (type)
        {
            case Item_Type.Gold:
                data.GoldSize += (int)count;
                break;
            case Item_Type.Gem:
                data.GemSize += (int)count;
                break;
            case Item_Type.Weapon:
                if (!data.WeaponsBuyFlag.Contains(GetOriginalID(id)))
                    data.WeaponsBuyFlag.Add(GetOriginalID(id));
                break;
            case Item_Type.Character:
                if (!data.CharactersBuyFlag.Contains(GetOriginalID(id)))
                    data.CharactersBuyFlag.Add(GetOriginalID(id));
                break;
            case Item_Type.WeaponFragment:
                // 武器零件一次一个
                for (int i = 0; i < count; i++)
                    FragmentUtils.AddFragment(Fragment_Type.Weapon, id, 1);
                break;
            case Item_Type.CharacterFragment:
                if (count != 0 && id != 0)
                    FragmentUtils.AddFragment(Fragment_Type.Hero, id, (int)count);
                break;
            case Item_Type.MechFragment:
                if (count != 0 && id != 0)
                    FragmentUtils.AddFragment(Fragment_Type.Mech, id, (int)count);
                break;
        }
        if (save)
            GameRunningData.Save();
    }

    /// <summary>
    /// 把武器装到 0 号之后的第一个空位（都满了就换掉 1 号），弹药是满的。
    /// </summary>
    public static void EquipWeapon(int weaponId)
    {
        BattleWeapon[] weapons = GameRunningData.Instance.Weapons;
        int slot = 1;
        for (int i = 1; i < weapons.Length; i++)
        {
            if (weapons[i] == null || weapons[i].WeaponId == 0)
            {
                slot = i;
                break;
            }
        }
        WeaponData data = DataManager.Weapons.GetObject(weaponId);
        weapons[slot] = new BattleWeapon() { WeaponId = weaponId, Ammo = data.AmmoCapacity, AmmoBox = data.AmmoBoxMax };
    }

    /// <summary>
    /// 0.85 -> "85%"
    /// </summary>
    public static string ToPercentage(float value)
    {
        return (int)Math.Round(value * 100f, MidpointRounding.AwayFromZero) + "%";
    }

    /// <summary>
    /// 65 -> "01:05"
    /// </summary>
    public static string ToTimeMinutes(int seconds)
    {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// 挑战关卡（id 大于 50）的难度文字，其他关卡为空。
    /// </summary>
    public static string GetTJLDegree(int levelId)
    {
        if (levelId <= 50)
            return string.Empty;
        return TJLDegrees[Math.Min((levelId - 51) / 10, TJLDegrees.Length - 1)];
    }

    public static void AddEventDelegate(List<EventDelegate> list, EventDelegate.Callback callback)
    {
        list.Add(new EventDelegate(callback));
    }
}
