/*
 * Registers the mech page as a static instance in Awake; DNABuildSuccess logs and saves the
 * player's data.
 */
using UnityEngine;

/// <summary>
/// The shop's mech page.
/// </summary>
public class PanelMechControler : MonoBehaviour
{
    public static PanelMechControler m_pIns;

    void Awake()
    {
        m_pIns = this;
    }

    public void DNABuildSuccess()
    {
        Debug.Log("PanelMechControler.DNABuildSuccess");
        GameRunningData.Save();
    }
}
