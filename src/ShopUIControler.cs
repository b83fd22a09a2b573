using UnityEngine;

/// <summary>
/// The shop: the weapon page and the hero page. m_Main is the main menu, slotButton the
/// slot-machine button on the main menu.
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
    /// Opens the shop's weapon page and selects this weapon.
    /// </summary>
    public void InvokeOpenShopToWeapon(int weaponId)
    {
        gameObject.SetActive(true);
        PanelWeaponControler.m_pIns.gameObject.SetActive(true);
        PanelWeaponControler.m_pIns.ScrollToWeapon(weaponId, null);
    }

    /// <summary>
    /// Opens the shop's hero page (the selected hero is PanelHeroControler.selCharacterId).
    /// </summary>
    public void InvokeOpenToHero()
    {
        gameObject.SetActive(true);
        PanelHeroControler.m_pIns.gameObject.SetActive(true);
    }
}
