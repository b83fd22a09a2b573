using UnityEngine;

/// <summary>
/// 主菜单界面：关卡任务面板、挑战关卡任务面板、商城和金币钻石显示。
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
