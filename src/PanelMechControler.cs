using UnityEngine;

/// <summary>
/// 商城的机甲页。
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
