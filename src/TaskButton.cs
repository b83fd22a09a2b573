using UnityEngine;

/// <summary>
/// 任务面板上的前往/领奖按钮。
/// </summary>
public class TaskButton : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
