using System;
using UnityEngine;

/// <summary>
/// 通用对话框：钱不够时的购买钻石提示，战斗中购买弹药。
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
    /// 显示（或关闭）购买钻石的提示，写上还差多少金币和钻石。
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
    /// 给当前英雄手上的武器买满弹药：价格是武器金币价的 1/10，金币不够就用武器钻石价的 1/10。
    /// </summary>
    public void ShowBuyAmmo(WeaponData weaponData)
    {
        int gold = weaponData.PriceGold / 10;
        int gem = weaponData.PriceGems / 10;
        if (Util.CanBuy(gold, 0))
        {
            GameRunningData.Instance.GoldSize -= gold;
        }
        else if (Util.CanBuy(0, gem))
        {
            GameRunningData.Instance.GemSize -= gem;
        }
        else
        {
            ShowBuyGemsDialog(true, 0, gem);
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
