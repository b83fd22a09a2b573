using System;
using UnityEngine;

/// <summary>
/// 商城的武器页。
/// </summary>
public class PanelWeaponControler : MonoBehaviour
{
    public static PanelWeaponControler m_pIns;

    public int selWeaponId;

    void Awake()
    {
        m_pIns = this;
    }

    /// <summary>
    /// 选中这把武器，完成后调用 callback。
    /// </summary>
    public void ScrollToWeapon(int weaponId, Action callback)
    {
        selWeaponId = weaponId;
        if (callback != null)
            callback();
    }

    /// <summary>
    /// 零件买到后刷新当前选中的武器。
    /// </summary>
    public void DNABuildSuccess()
    {
        Debug.Log("PanelWeaponControler.DNABuildSuccess: weapon " + selWeaponId);
        GameRunningData.Save();
        ScrollToWeapon(selWeaponId, null);
    }
}
