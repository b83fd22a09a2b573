using UnityEngine;

/// <summary>
/// Fighting power = the saved base power (raised by clearing levels and claiming rewards) + the
/// power of the current hero and the equipped weapons.
/// </summary>
public static class FightingControler
{
    private const string BaseFightingKey = "BaseFighting";

    public static void AddBaseFighting(int value)
    {
        GameRunningData.SaveData(BaseFightingKey, GameRunningData.LoadData(BaseFightingKey, 0) + value);
    }

    // 每 10 金币 1 点战力
    public static void AddBaseFightingByGold(int gold)
    {
        AddBaseFighting(gold / 10);
    }

    // 每颗钻石 2 点战力
    public static void AddBaseFightingByGem(int gem)
    {
        AddBaseFighting(gem * 2);
    }

    /// <summary>
    /// Base power + the hero's max life / 10 + the sum of the equipped weapons' damage.
    /// </summary>
    public static int GetAllFighting()
    {
        GameRunningData data = GameRunningData.Instance;
        HeroData hero = DataManager.Heroes.GetObject(Util.GetCurrMaxID(false, data.HeroId));
        float fighting = GameRunningData.LoadData(BaseFightingKey, 0) + hero.LifeMax / 10f;
        foreach (BattleWeapon weapon in data.Weapons)
        {
            if (weapon != null && weapon.WeaponId != 0)
            {
                fighting += DataManager.Weapons.GetObject(weapon.WeaponId).Damage;
            }
        }
        return (int)fighting;
    }

    public static void ShowChangeDialog()
    {
        Debug.Log("战力提升：" + GetAllFighting());
    }
}
