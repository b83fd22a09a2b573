/*
 * Shows the go prompt object for two seconds with a sound, then hides it. After that a six-second
 * cooldown runs, during which ShowGo does nothing. HideGo clears whatever cooldown remains.
 */
using UnityEngine;

public class BattleGo : MonoBehaviour
{
    private float coolDownTime;
    private float coolDownTimeTemp;
    private float stayTime;
    private float stayTimeTemp;
    public GameObject goObj;
    

	// Use this for initialization
	void Start ()
	{
	    goObj.SetActive(false);
	}

    public void ShowGo()
    {
        if (goObj.activeSelf) return;
        if (coolDownTimeTemp > 0.0f) return;
        goObj.SetActive(true);
        AudioManager.PlaySound(AudioManager.GoFilePath);
        stayTime = 2.0f;
        stayTimeTemp = stayTime;
        coolDownTime = 6.0f;
        coolDownTimeTemp = coolDownTime;
    }

    public void HideGo()
    {
        coolDownTimeTemp = 0.0f;
    }

    void Update()
    {
        if (stayTimeTemp > 0.0f)
        {
            stayTimeTemp -= Time.deltaTime;
        }
        else
        {
            goObj.SetActive(false);
            // The cooldown only counts down once the stay time is over, so after one ShowGo the
            // next is blocked for about 2 + 6 = 8 seconds.
            if (coolDownTimeTemp > 0.0f)
            {
                coolDownTimeTemp -= Time.deltaTime;
            }
        }
    }
}
