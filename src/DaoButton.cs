using UnityEngine;

/// <summary>
/// The blade attack button. styles is the swing being played (0 = idle, 1..6 the combo swings);
/// a swing lasts swingTime, and holding Fire chains the next style, otherwise the blade rests.
/// </summary>
public class DaoButton : MonoBehaviour
{
    public int styles;
    public float swingTime = 0.3f;

    private float _timer;
    private int _lastStyles;

    void Update()
    {
        if (styles != _lastStyles)
        {
            _lastStyles = styles;
            _timer = swingTime;
        }
        if (styles == 0)
        {
            return;
        }
        _timer -= Time.deltaTime;
        if (_timer > 0)
        {
            return;
        }
        if (SimInput.GetAxis("Fire") > 0)
        {
            styles = styles % 6 + 1;
        }
        else
        {
            ResetDao();
        }
    }

    public void ResetDao()
    {
        styles = 0;
    }
}
