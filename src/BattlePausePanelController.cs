using UnityEngine;

public class BattlePausePanelController : MonoBehaviour
{
    public QuestUI _questUI;

    /// <summary>
    /// Fills the quest panel from the current level each time the pause panel opens, so it shows
    /// the running count.
    /// </summary>
    void OnEnable()
    {
        _questUI.InitData(BattleScene.Instance.levelData);
    }
}
