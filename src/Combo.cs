using UnityEngine;

/// <summary>
/// Kill combo counter: kills within keepTime of each other add up; the label shows "xN" from two
/// kills on and hides when the combo breaks.
/// </summary>
public class Combo : MonoBehaviour
{
    public UILabel comboLabel;
    public float keepTime = 2f;
    public int count;

    private float _timer;

    public void AddCombo()
    {
        count++;
        _timer = keepTime;
        comboLabel.gameObject.SetActive(count > 1);
        comboLabel.text = "x" + count;
    }

    void Update()
    {
        if (_timer <= 0)
        {
            return;
        }
        _timer -= Time.deltaTime;
        if (_timer <= 0)
        {
            count = 0;
            comboLabel.gameObject.SetActive(false);
        }
    }
}
