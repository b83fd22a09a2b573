/*
 * Keeps one instance across scene loads and, on start, shows a top bar, a left bar or neither by
 * screen height divided by width.
 */
using UnityEngine;

public class CameraBG : MonoBehaviour {

    public GameObject top;
    public GameObject left;
    private static CameraBG m_pIns = null;
    void Awake()
    {
        if (null != m_pIns)
        {
            if (m_pIns == this)
            {
                return;
            }
            // A later duplicate destroys its own GameObject, leaving the first instance in place.
            Destroy(gameObject);
        }
        else
        {
            m_pIns = this;
        }
        DontDestroyOnLoad(this);
    }
    public static CameraBG sharedInstance
    { get { return m_pIns; } }

    // Use this for initialization
    void Start () {

        float screenAspect =Screen.height*1.0f/ Screen.width;
        // Example: 1024x768 gives 0.75, so top; 1920x1080 gives 0.5625, between 0.56 and 0.61, so
        // both bars and this object are hidden; 2436x1125 gives about 0.46, so left.
        if (screenAspect > 0.61f)
        {
            top.SetActive(true);
            left.SetActive(false);
        }
        else if (screenAspect < 0.56f)
        {
            top.SetActive(false);
            left.SetActive(true);
        }
        else
        {
            top.SetActive(false);
            left.SetActive(false);
            gameObject.SetActive(false);
        }
	}

}
