using System;
using UnityEngine;

/// <summary>
/// Gift pack offers (revive, character, weapon, items, beginner packs). Each offer shows its pack;
/// Buy goes to the billing service, and a paid pack is granted before its success callback runs.
/// Close, or an unpaid purchase, runs the fail callback.
/// </summary>
public class GiftUIControl : MonoBehaviour
{
    public static GiftUIControl Instance;
    public UILabel title;
    public UIButton buyButton;
    public UIButton closeButton;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    private void Show(string pack, Action grant, Action onSuccess, Action onFail)
    {
        gameObject.SetActive(true);
        title.text = pack;
        Debug.Log("gift offer: " + pack);
        Action fail = () =>
        {
            gameObject.SetActive(false);
            if (onFail != null)
            {
                onFail();
            }
        };
        buyButton.onClick.Clear();
        Util.AddEventDelegate(buyButton.onClick, () => PGIAPManager.sharedInstance.Buy(pack, () =>
        {
            gameObject.SetActive(false);
            grant();
            GameRunningData.Save();
            if (onSuccess != null)
            {
                onSuccess();
            }
        }, fail));
        closeButton.onClick.Clear();
        Util.AddEventDelegate(closeButton.onClick, () => fail());
    }

    // 复活
    public void ShowFUHUO(Action onFail)
    {
        Show("FUHUO", () => { }, () => BattleScene.Instance.CallbackBuyRseurrectionSuccess(null), onFail);
    }

    // 角色礼包
    public void ShowJUESE(GiftData data, Action onShow = null, Action onSuccess = null, Action onFail = null)
    {
        Show("JUESE" + data.Id, () => Util.GetItem(Item_Type.Character, data.Gift2ExtraData, 1), onSuccess, onFail);
    }

    // 武器礼包
    public void ShowWUQI(GiftData data, Action onSuccess = null, Action onFail = null)
    {
        Show("WUQI" + data.Id, () => Util.GetItem(Item_Type.Weapon, data.Gift1ExtraData, 1), onSuccess, onFail);
    }

    // 新人礼包
    public void ShowXINREN()
    {
        Show("XINREN", GrantItems, null, null);
    }

    // 新手礼包
    public void ShowXINSHOU(Action callback)
    {
        Show("XINSHOU", GrantItems, callback, callback);
    }

    // 道具礼包
    public void ShowDAOJV(Action callback)
    {
        Show("DAOJV", GrantItems, callback, callback);
    }

    private void GrantItems()
    {
        GameRunningData.Instance.GrenadesCount += 3;
        GameRunningData.Instance.MedicalCount += 3;
        GameRunningData.Instance.LuckyGiftIsBuy = true;
    }
}
