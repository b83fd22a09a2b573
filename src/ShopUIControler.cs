using UnityEngine;

/// <summary>
/// 商城：武器页和英雄页。m_Main 是主菜单，slotButton 是主菜单上的老虎机按钮。
/// </summary>
public class ShopUIControler : MonoBehaviour
{
    public static ShopUIControler m_pIns;

    public GameObject m_Main;
    public UIButton slotButton;

    void Awake()
    {
        m_pIns = this;
    }

    /// <summary>
    /// 打开商城的武器页并选中这把武器。
    /// </summary>
    public void InvokeOpenShopToWeapon(int weaponId)
    {
        gameObject.SetActive(true);
        PanelWeaponControler.m_pIns.gameObject.SetActive(true);
        PanelWeaponControler.m_pIns.ScrollToWeapon(weaponId, null);
    }

    /// <summary>
    /// 打开商城的英雄页（选中的英雄见 PanelHeroControler.selCharacterId）。
    /// </summary>
    public void InvokeOpenToHero()
    {
        gameObject.SetActive(true);
        PanelHeroControler.m_pIns.gameObject.SetActive(true);
    }
}
