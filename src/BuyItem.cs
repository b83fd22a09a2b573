using UnityEngine;

/// <summary>
/// An item button (1 = medical kit, 2 = grenade) showing how many the player has.
/// </summary>
public class BuyItem : MonoBehaviour
{
    public int itemId;
    public UILabel countLabel;

    void Start()
    {
        RefreshUI();
    }

    public void RefreshUI()
    {
        countLabel.text = (itemId == 1 ? GameRunningData.Instance.MedicalCount : GameRunningData.Instance.GrenadesCount).ToString();
    }
}
