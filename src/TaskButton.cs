using UnityEngine;

/// <summary>
/// The go/claim button on the task panel.
/// </summary>
public class TaskButton : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
