using UnityEngine;

/// <summary>
/// The "ouch" pop over the hero when he is hurt.
/// </summary>
public static class DamageOuch
{
    public static string OuchPath = "Prefab/UI/Ouch";

    public static void ShowOuch(Vector3 pos)
    {
        GameObject go = PoolManager.Instance.BorrowResource(OuchPath);
        go.transform.parent = BattleScene.Instance.enemiesRoot;
        go.transform.position = pos;
        go.GetComponent<PlayOnceAnimation>().pool = PoolManager.Instance._resourcePool[OuchPath];
    }
}
