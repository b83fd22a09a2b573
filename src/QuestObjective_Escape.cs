/// <summary>
/// Reach the end of the street: the plane shows near the border and boarding it finishes the quest
/// (BattleComplete).
/// </summary>
public class QuestObjective_Escape : QuestObjective
{
    void Update()
    {
        BattleScene scene = BattleScene.Instance;
        if (!isFinished && !scene.hero.Dying && scene.IsHeroArriveBorder())
        {
            scene.ShowPlane(scene.hero.moveRange.xMax - 2f, false);
        }
    }
}
