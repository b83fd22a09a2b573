// Stand-in for the analytics service behind CollectInfoManager: each event is only printed through
// Debug.Log as "[analytics] <Event> <values>"; nothing is sent anywhere.
using UnityEngine;

public static class CollectInfoManager
{
    public static void LevelFailed(params string[] args) { Report("LevelFailed", args); }
    public static void LevelComplete(params string[] args) { Report("LevelComplete", args); }
    public static void BuyWeaponPart(params string[] args) { Report("BuyWeaponPart", args); }
    public static void BuyRoleDNA(params string[] args) { Report("BuyRoleDNA", args); }
    public static void CollectUnlockRole(params string[] args) { Report("CollectUnlockRole", args); }
    public static void CollectUnlockWeapon(params string[] args) { Report("CollectUnlockWeapon", args); }
    public static void TaskSuccess(params string[] args) { Report("TaskSuccess", args); }

    private static void Report(string eventName, string[] args)
    {
        string line = "[analytics] " + eventName;
        if (args != null && args.Length > 0)
            line += " " + string.Join(" ", args);
        Debug.Log(line);
    }
}
