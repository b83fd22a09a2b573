using UnityEngine;

/// <summary>
/// Stay alive for target seconds.
/// </summary>
public class QuestObjective_Survive : QuestObjective
{
    void Update()
    {
        if (isFinished || BattleScene.Instance.hero.Dying)
        {
            return;
        }
        counter += Time.deltaTime;
        if (counter >= target)
        {
            isFinished = true;
        }
    }
}
