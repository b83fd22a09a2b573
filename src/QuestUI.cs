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
        objectiveLabel.text = string.Format(levelData.QuestStatusTextFormat, 0, targets[targets.Length - 1]);
        tipsLabel.text = levelData.MissionTips;
    }
}
