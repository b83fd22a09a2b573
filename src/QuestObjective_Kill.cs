/// <summary>
/// Kill zombieId zombies (0 = any). Each stage target reached opens the next stage's map range and
/// shows the Go prompt; the last stage's target finishes the quest.
/// </summary>
public class QuestObjective_Kill : QuestObjective
{
    public int zombieId;
    public int[] questStageTargets;

    public bool isLastStage
    {
        get { return BattleScene.Instance.currHeroStage >= questStageTargets.Length - 1; }
    }

    public override void OnEvent(EventBus.EventType type, object param)
    {
        Zombie zombie = param as Zombie;
        if (isFinished || type != EventBus.EventType.Die || zombie == null)
        {
            return;
        }
        if (zombieId != 0 && Util.GetOriginalID(zombie.id) != zombieId)
        {
            return;
        }
        counter++;
        if (counter >= target)
        {
            isFinished = true;
        }
        else if (!isLastStage && counter >= questStageTargets[BattleScene.Instance.currHeroStage])
        {
            BattleScene.Instance.currHeroStage++;
            BattleScene.Instance.OnKillStageComplete(BattleScene.Instance.currHeroStage);
            BattleUIController.Instance.battleGo.ShowGo();
        }
    }
}
