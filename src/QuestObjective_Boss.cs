/// <summary>
/// Kill the level's bosses (defence type 4; zombieId 0 = any boss).
/// </summary>
public class QuestObjective_Boss : QuestObjective
{
    public int zombieId;

    public override void OnEvent(EventBus.EventType type, object param)
    {
        Zombie zombie = param as Zombie;
        // Only a Die event for a zombie with defence type 4 counts. Other events, other characters
        // and kills after the objective is finished are ignored.
        if (isFinished || type != EventBus.EventType.Die || zombie == null || zombie.defenceType != 4)
        {
            return;
        }
        if (zombieId != 0 && zombieId != zombie.id)
        {
            return;
        }
        counter++;
        // With a target of 2, the second matching boss kill finishes the objective.
        if (counter >= target)
        {
            isFinished = true;
        }
    }
}
