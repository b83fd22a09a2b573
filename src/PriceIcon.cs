using UnityEngine;

/// <summary>
/// The battle's gold and gem totals; its children IconCoin and IconGem are where loot flies to.
/// </summary>
public class PriceIcon : MonoBehaviour
{
    public UILabel goldLabel;
    public UILabel gemLabel;

    public void UpdatePrice()
    {
        goldLabel.text = GameRunningData.Instance.GoldSize.ToString();
        gemLabel.text = GameRunningData.Instance.GemSize.ToString();
    }
}
