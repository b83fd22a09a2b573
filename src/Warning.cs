using UnityEngine;

/// <summary>
/// The boss warning banner, shown for showTime seconds.
/// </summary>
public class Warning : MonoBehaviour
{
    public GameObject banner;
    public float showTime = 3f;

    private float _timer;

    public void WarningStart()
    {
        banner.SetActive(true);
        _timer = showTime;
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
            banner.SetActive(false);
        }
    }
}
