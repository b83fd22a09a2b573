using UnityEngine;

/// <summary>
/// The quest panel of a level: its street, objective and tips.
/// </summary>
public class QuestUI : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel objectiveLabel;
    public UILabel tipsLabel;
    public LevelData levelData;

    public void InitData(LevelData levelData)
    {
        this.levelData = levelData;
        gameObject.SetActive(true);
        titleLabel.text = levelData.StreetName;
        int[] targets = Util.GetIntArrayFromString(levelData.QuestObjectiveTarget, ',');
        // The level being played shows its running count; from the menu it starts at 0.
        int counter = 0;
        if (BattleScene.Instance != null && BattleScene.Instance.levelData.Id == levelData.Id)
        {
            counter = (int)BattleScene.Instance.quest.objectives.counter;
        }
        objectiveLabel.text = string.Format(levelData.QuestStatusTextFormat, counter, targets[targets.Length - 1]);
        tipsLabel.text = levelData.MissionTips;
    }
}
