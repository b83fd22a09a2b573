using UnityEngine;

/// <summary>
/// Base of the level objectives, created by name from LevelData.QuestObjectiveType. counter runs up
/// to target; the status text shows both through the level's format.
/// </summary>
public class QuestObjective : MonoBehaviour
{
    public float target;
    public float counter;
    public bool isFinished;
    protected string statusTextFormat;

    public string StatusText
    {
        get { return string.Format(statusTextFormat, (int)counter, (int)target); }
    }

    public void Init(int target, string statusTextFormat)
    {
        this.target = target;
        this.statusTextFormat = statusTextFormat;
        counter = 0;
        isFinished = false;
    }

    public virtual void OnEvent(EventBus.EventType type, object param)
    {
    }
}
