/*
 * Sound playback goes through one AudioManager, created on first use and kept across scene loads.
 * The static PlaySound fetches Instance, which builds the object when needed, and Awake adds the
 * effect and music sources before any call reaches them. Each call loads its clip by Resources
 * path, and the volume is multiplied by GameRunningData's soundVolume when playback starts.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays sound effects and the background music. Effects go through one shared AudioSource, music
/// through a looping one; both are scaled by the saved sound volume.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// These are Resources paths that PlaySound and PlayMusic load as they stand, so a moved or
    /// renamed clip needs its matching string changed here.
    /// </summary>
    public static string[] BattleBgMusicFilePath = new string[] { "Sound/Music/Battle1", "Sound/Music/Battle2", "Sound/Music/Battle3" };
    public static string BossFilePath = "Sound/Music/Boss";
    public static string boomFilePath = "Sound/Boom";
    public static string Breaking_ExplodeSoundFilePath = "Sound/Breaking_Explode";
    public static string Breaking_NormalexplodeSoundFilePath = "Sound/Breaking_NormalExplode";
    public static string BreakSound = "Sound/Break";
    public static string changeWeaponAmmoSound = "Sound/ChangeAmmo";
    public static string ChongHuoFilePath = "Sound/ChongHuo";
    public static string GameLoseFilePath = "Sound/GameLose";
    public static string GameWinFilePath = "Sound/GameWin";
    public static string GoFilePath = "Sound/Go";
    public static string GoldAddFilePath = "Sound/GoldAdd";
    public static string healFilePath = "Sound/Heal";
    public static string HeroRoll = "Sound/HeroRoll";
    public static string MissionCompleteFilePath = "Sound/MissionComplete";
    public static string MissionStartFilePath = "Sound/MissionStart";
    public static string NBombFilePath = "Sound/NBomb";
    public static string PlayFilePath = "Sound/Play";
    public static string ResurrectionFilePath = "Sound/Resurrection";
    public static string SelectFilePath = "Sound/Select";
    public static string WeaponSwitchFilePath = "Sound/WeaponSwitch";
    public static string YouAreGreatFilePath = "Sound/YouAreGreat";
    public static string ZhenZuoFilePath = "Sound/ZhenZuo";

    private static AudioManager _instance;
    public static AudioManager Instance
    {
        get
        {
            // Unity runs Awake inside AddComponent, so both sources exist before Instance returns,
            // and DontDestroyOnLoad keeps this one object alive for later scenes.
            if (_instance == null)
            {
                GameObject go = new GameObject("AudioManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<AudioManager>();
            }
            return _instance;
        }
    }

    private AudioSource _effect;
    private AudioSource _music;

    void Awake()
    {
        _effect = gameObject.AddComponent<AudioSource>();
        _music = gameObject.AddComponent<AudioSource>();
        _music.loop = true;
    }

    public static void PlaySound(string path, float volume = 1f)
    {
        // A null or empty path is skipped without a sound, so callers such as Character can leave
        // a sound unset.
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        AudioManager m = Instance;
        // PlayOneShot lets effects overlap on the single source; e.g. volume 0.1 with a saved
        // soundVolume of 0.5 plays at 0.05.
        m._effect.PlayOneShot(Resources.Load<AudioClip>(path), volume * GameRunningData.Instance.soundVolume);
    }

    public void PlayMusic(string path, float volume)
    {
        _music.clip = Resources.Load<AudioClip>(path);
        // The saved volume is read only here, so the playing track keeps it until PlayMusic is
        // called again.
        _music.volume = volume * GameRunningData.Instance.soundVolume;
        _music.Play();
    }

    public void StopMusic()
    {
        _music.Stop();
    }

    public void PlaySoundDealyTime(string path, float delayTime, float volume)
    {
        StartCoroutine(PlayLater(path, delayTime, volume));
    }

    private IEnumerator PlayLater(string path, float delayTime, float volume)
    {
        // WaitForSeconds counts scaled time, so a slowed Time.timeScale delays the sound further.
        yield return new WaitForSeconds(delayTime);
        PlaySound(path, volume);
    }
}
