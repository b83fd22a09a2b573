using UnityEngine;

/// <summary>
/// The beginner guide layer. A guide zone runs once: starting it records it as finished, shows its
/// text for showTime seconds and then hides the layer.
/// </summary>
public class GuideUIControler : MonoBehaviour
{
    public static GuideUIControler m_pIns;
    public UILabel guideText;
    public float showTime = 3f;

    private float _timer;

    void Awake()
    {
        m_pIns = this;
    }

    public bool StartGuideZoneByID(int zoneId)
    {
        if (GameRunningData.Instance.FinishedGuideZoneID.Contains(zoneId))
        {
            return false;
        }
        GameRunningData.Instance.FinishedGuideZoneID.Add(zoneId);
        GameRunningData.Save();
        gameObject.SetActive(true);
        guideText.text = "guide " + zoneId;
        Debug.Log("guide zone " + zoneId);
        _timer = showTime;
        return true;
    }

    void Update()
    {
        _timer -= Time.unscaledDeltaTime;
        if (_timer <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
