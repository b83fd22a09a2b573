using UnityEngine;

/// <summary>
/// On-screen button that holds a SimInput axis at its value while pressed.
/// </summary>
public class InputAxisButton : MonoBehaviour
{
    public string axisName;
    public float value = 1f;

    public void OnPress(bool pressed)
    {
        SimInput.SetAxis(axisName, pressed ? value : 0f);
    }

    public void Release()
    {
        OnPress(false);
    }
}
