using UnityEngine;

public class BattlePausePanelController : MonoBehaviour
{
    public QuestUI _questUI;

    /// <summary>
    /// Fills the quest panel from the current level once, when the pause panel first starts.
    /// </summary>
    void Start()
    {
        _questUI.InitData(BattleScene.Instance.levelData);
    }
}
