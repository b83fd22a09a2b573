using UnityEngine;

/// <summary>
/// A button with a cooldown (roll, main battery, break). Its children "Roll" and "Sprint" show
/// which move the roll button makes.
/// </summary>
public class RollButton : MonoBehaviour
{
    public UISlider cooldownMask;

    private float _coolDown;
    private float _coolDownTime;

    public bool IsCanRoll()
    {
        return _coolDown <= 0 && gameObject.activeInHierarchy;
    }

    public void StartRoll(float coolDown)
    {
        _coolDown = coolDown;
        _coolDownTime = coolDown;
    }

    public void ChangeToSprintButton(bool toSprint = true)
    {
        transform.SetChildActive(toSprint ? "Sprint" : "Roll");
    }

    void Update()
    {
        if (_coolDown <= 0)
        {
            return;
        }
        _coolDown -= Time.deltaTime;
        cooldownMask.value = Mathf.Max(0, _coolDown) / _coolDownTime;
    }
}
