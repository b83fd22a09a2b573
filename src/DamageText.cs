using UnityEngine;

/// <summary>
/// Floating damage numbers over hit zombies; stunned (break) hits use the break style.
/// </summary>
public static class DamageText
{
    public static string TextPath = "Prefab/UI/DamageText";
    public static string BreakTextPath = "Prefab/UI/DamageTextBreak";

    public static void Show(int damage, Vector3 pos, bool isBreak)
    {
        string path = isBreak ? BreakTextPath : TextPath;
        GameObject go = PoolManager.Instance.BorrowResource(path);
        go.transform.parent = BattleScene.Instance.enemiesRoot;
        go.transform.position = pos;
        go.GetComponentInChildren<UILabel>().text = damage.ToString();
        go.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[path];
    }
}
