using UnityEngine;

/// <summary>
/// The shop's hero page. selCharacterId is the selected hero's index (DisplayIndex - 1).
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
