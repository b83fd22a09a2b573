using UnityEngine;

/// <summary>
/// Main menu screen: the level quest panel, the challenge-level quest panel, the shop and the gold
/// and gem display.
/// </summary>
public class GameUIControler : MonoBehaviour
{
    public static GameUIControler m_pIns;

    public QuestUI m_QuestUIControler;
    public QuestUI m_QuestTJLUIControler;
    public ShopUIControler m_ShopUIControler;
    public UILabel goldLabel;
    public UILabel gemLabel;

    void Awake()
    {
        m_pIns = this;
    }

    public void RefreshGoldAndGem()
    {
        goldLabel.text = GameRunningData.Instance.GoldSize.ToString();
        gemLabel.text = GameRunningData.Instance.GemSize.ToString();
    }
}
