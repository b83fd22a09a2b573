using UnityEngine;

/// <summary>
/// A life bar: the slider shows the share of life left.
/// </summary>
public class LifeBar : MonoBehaviour
{
    public UISlider slider;

    public virtual void SetLife(float ratio)
    {
        gameObject.SetActive(true);
        slider.value = ratio;
    }

    public void HideBlood()
    {
        gameObject.SetActive(false);
    }
}
