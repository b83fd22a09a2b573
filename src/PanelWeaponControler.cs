using System;
using UnityEngine;

/// <summary>
/// The shop's weapon page.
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
    /// Selects this weapon, then calls callback.
    /// </summary>
    public void ScrollToWeapon(int weaponId, Action callback)
    {
        selWeaponId = weaponId;
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Once a part has been bought: saves the player's data and selects the weapon again.
    /// </summary>
    public void DNABuildSuccess()
    {
        Debug.Log("PanelWeaponControler.DNABuildSuccess: weapon " + selWeaponId);
        GameRunningData.Save();
        ScrollToWeapon(selWeaponId, null);
    }
}
