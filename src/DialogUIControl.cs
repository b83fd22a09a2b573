using System;
using UnityEngine;

/// <summary>
/// Shared dialogs: the buy-gems prompt when money runs short, and buying ammo in battle.
/// </summary>
public class DialogUIControl : MonoBehaviour
{
    public static DialogUIControl Instance;

    public GameObject buyGemsDialog;
    public UILabel buyGemsLabel;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows (or hides) the buy-gems prompt, stating how much gold and how many gems are still
    /// missing.
    /// </summary>
    public void ShowBuyGemsDialog(bool show, int gold, int gem, Action callback = null)
    {
        buyGemsDialog.SetActive(show);
        if (show)
        {
            int needGold = Mathf.Max(0, gold - GameRunningData.Instance.GoldSize);
            int needGem = Mathf.Max(0, gem - GameRunningData.Instance.GemSize);
            buyGemsLabel.text = string.Format("金币还差{0}，钻石还差{1}", needGold, needGem);
        }
    }

    /// <summary>
    /// Fills the ammo of the weapon in the hero's hand for a tenth of the weapon's gold and gem
    /// prices; when they cannot be paid, the buy-gems dialog opens instead.
    /// </summary>
    public void ShowBuyAmmo(WeaponData weaponData)
    {
        int gold = weaponData.PriceGold / 10;
        int gem = weaponData.PriceGems / 10;
        if (Util.CanBuy(gold, gem))
        {
            GameRunningData.Instance.GoldSize -= gold;
            GameRunningData.Instance.GemSize -= gem;
        }
        else
        {
            ShowBuyGemsDialog(true, gold, gem);
            return;
        }
        Hero hero = BattleScene.Instance.GetHero();
        BattleWeapon weapon = hero.weapons[hero.weaponIndex];
        weapon.Ammo = weaponData.AmmoCapacity;
        weapon.AmmoBox = weaponData.AmmoBoxMax;
        GameRunningData.SaveWeaponAmmo(weapon);
        BattleUIController.Instance.priceIcon.UpdatePrice();
        BattleUIController.Instance.BuyAmmoSuccess();
        BattleUIController.Instance.RefreshAmmotext();
    }
}
