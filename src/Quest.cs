using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level's quest: finished once its objective is, which runs the onFinish delegates once.
/// </summary>
public class Quest : MonoBehaviour
{
    public QuestObjective objectives;
    public List<EventDelegate> onFinish = new List<EventDelegate>();
    public bool isFinished;

    void Update()
    {
        if (!isFinished && objectives != null && objectives.isFinished)
        {
            isFinished = true;
            EventDelegate.Execute(onFinish);
        }
    }
}
