using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Common helpers. Id rule: ids under 100 are original ids at level 1; an upgraded id is
/// original id * 100 + level (2503 = weapon 25 at level 3).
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
    /// The level shown in the UI.
    /// </summary>
    public static int GetWeaponHeroLevelID(int id)
    {
        return GetLevel(id);
    }

    /// <summary>
    /// The highest level this weapon (or hero) has in the table.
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
                {
                    max = Math.Max(max, GetLevel(data.Id));
                }
            }
        }
        else
        {
            foreach (HeroData data in DataManager.Heroes.Objects)
            {
                if (GetOriginalID(data.Id) == originalId)
                {
                    max = Math.Max(max, GetLevel(data.Id));
                }
            }
        }
        return max;
    }

    /// <summary>
    /// The id the player has upgraded this weapon (or hero) to; the given id if it was never
    /// upgraded.
    /// </summary>
    public static int GetCurrMaxID(bool isWeapon, int id)
    {
        Dictionary<int, int> upgrades = isWeapon ? GameRunningData.Instance.WeaponsUpgradesFlag : GameRunningData.Instance.HerosUpgradesFlag;
        int currId;
        if (upgrades.TryGetValue(GetOriginalID(id), out currId))
        {
            return currId;
        }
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
        {
            return new string[0];
        }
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
    /// Grants an item. A negative count deducts it (gold, gems, hero and mech fragments); saves the
    /// game when save is true.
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
                {
                    data.WeaponsBuyFlag.Add(GetOriginalID(id));
                }
                break;
            case Item_Type.Character:
                if (!data.CharactersBuyFlag.Contains(GetOriginalID(id)))
                {
                    data.CharactersBuyFlag.Add(GetOriginalID(id));
                }
                break;
            case Item_Type.WeaponFragment:
                // 武器零件一次一个
                for (int i = 0; i < count; i++)
                {
                    FragmentUtils.AddFragment(Fragment_Type.Weapon, id, 1);
                }
                break;
            case Item_Type.CharacterFragment:
                if (count != 0 && id != 0)
                {
                    FragmentUtils.AddFragment(Fragment_Type.Hero, id, (int)count);
                }
                break;
            case Item_Type.MechFragment:
                if (count != 0 && id != 0)
                {
                    FragmentUtils.AddFragment(Fragment_Type.Mech, id, (int)count);
                }
                break;
        }
        if (save)
        {
            GameRunningData.Save();
        }
    }

    /// <summary>
    /// Equips the weapon in the first empty slot after slot 0 (replacing slot 1 if all are full),
    /// with full ammo.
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
    /// The difficulty text of a challenge level (id above 50); empty for other levels.
    /// </summary>
    public static string GetTJLDegree(int levelId)
    {
        if (levelId <= 50)
        {
            return string.Empty;
        }
        return TJLDegrees[Math.Min((levelId - 51) / 10, TJLDegrees.Length - 1)];
    }

    public static void AddEventDelegate(List<EventDelegate> list, EventDelegate.Callback callback)
    {
        list.Add(new EventDelegate(callback));
    }
}
