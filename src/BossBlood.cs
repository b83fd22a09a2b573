using UnityEngine;

/// <summary>
/// The boss life bar at the top of the screen: name and level, and the life split into lifeSplit
/// bars, the count of full bars left shown as "xN".
/// </summary>
public class BossBlood : LifeBar
{
    public UILabel nameLabel;
    public UILabel splitLabel;

    private int _lifeSplit = 1;

    public void ShowBossBlood(int lifeSplit, string zombieName, int zombieLevel)
    {
        _lifeSplit = Mathf.Max(1, lifeSplit);
        gameObject.SetActive(true);
        nameLabel.text = "Lv." + zombieLevel + " " + zombieName;
    }

    public override void SetLife(float ratio)
    {
        float bars = ratio * _lifeSplit;
        int full = Mathf.Max(0, Mathf.CeilToInt(bars) - 1);
        base.SetLife(ratio <= 0 ? 0 : bars - full);
        splitLabel.text = "x" + full;
    }
}
