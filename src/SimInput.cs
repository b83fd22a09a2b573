using System.Collections.Generic;

/// <summary>
/// Virtual input axes set by the on-screen buttons (InputAxisButton) and read by the battle.
/// </summary>
public static class SimInput
{
    private static Dictionary<string, float> _axes = new Dictionary<string, float>();

    public static float GetAxis(string axisName)
    {
        float value;
        return _axes.TryGetValue(axisName, out value) ? value : 0f;
    }

    public static void SetAxis(string axisName, float value)
    {
        _axes[axisName] = value;
    }
}
