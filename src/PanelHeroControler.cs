using UnityEngine;

/// <summary>
/// 商城的英雄页。selCharacterId 是选中英雄的序号（DisplayIndex - 1）。
/// </summary>
public class PanelHeroControler : MonoBehaviour
{
    public static PanelHeroControler m_pIns;
    public static int selCharacterId;

    void Awake()
    {
        m_pIns = this;
    }

    public void DNABuildSuccess()
    {
        Debug.Log("PanelHeroControler.DNABuildSuccess: character " + selCharacterId);
        GameRunningData.Save();
    }
}
