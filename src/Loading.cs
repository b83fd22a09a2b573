using UnityEngine;

/// <summary>
/// Scene changes: asks the engine for the next scene, with time running normally again.
/// </summary>
public class Loading
{
    private static Loading _instance;
    public static Loading Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Loading();
            }
            return _instance;
        }
    }

    public void ApplicationLoadLevel(string sceneName, int mode)
    {
        Time.timeScale = 1;
        Application.LoadLevel(sceneName);
    }
}
