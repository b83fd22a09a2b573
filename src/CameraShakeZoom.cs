using System.Collections;
using UnityEngine;

/// <summary>
/// Camera shake and the slow-motion zoom. Both run in real time, so a slowed game still ends them
/// on time; while either plays the follower leaves the camera alone.
/// </summary>
public class CameraShakeZoom : MonoBehaviour
{
    private int _playing;

    public bool IsPlaying
    {
        get { return _playing > 0; }
    }

    public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool damp)
    {
        StartCoroutine(Shake(amplitudeX, amplitudeY, duration, times, damp));
    }

    private IEnumerator Shake(float amplitudeX, float amplitudeY, float duration, int times, bool damp)
    {
        _playing++;
        Vector3 origin = transform.position;
        float t = 0;
        while (t < duration)
        {
            float k = damp ? 1 - t / duration : 1;
            float wave = Mathf.Sin(t / duration * times * 2 * Mathf.PI);
            transform.position = origin + new Vector3(amplitudeX * wave * k, amplitudeY * wave * k, 0);
            yield return null;
            t += Time.unscaledDeltaTime;
        }
        transform.position = origin;
        _playing--;
    }

    /// <summary>
    /// Slows time to timeScale and zooms by zoom toward center over duration, holds for stay, then
    /// restores time and view. The centre stays inside the follower's range unless ignoreCamRange.
    /// </summary>
    public void SlowAndZoomIn(float timeScale, Vector3 center, float zoom, float duration, float stay, bool ignoreCamRange)
    {
        StartCoroutine(SlowZoom(timeScale, center, zoom, duration, stay, ignoreCamRange));
    }

    private IEnumerator SlowZoom(float timeScale, Vector3 center, float zoom, float duration, float stay, bool ignoreCamRange)
    {
        _playing++;
        Camera cam = GetComponent<Camera>();
        CameraFollower follower = GetComponent<CameraFollower>();
        if (!ignoreCamRange && follower != null)
        {
            center.x = Mathf.Clamp(center.x, follower.rangeX.x, follower.rangeX.y);
            center.y = Mathf.Clamp(center.y, follower.rangeY.x, follower.rangeY.y);
        }
        center.z = transform.position.z;
        Vector3 origin = transform.position;
        float size = cam.orthographicSize;
        Time.timeScale = timeScale;
        float t = 0;
        while (t < duration)
        {
            float k = t / duration;
            transform.position = Vector3.Lerp(origin, center, k);
            cam.orthographicSize = Mathf.Lerp(size, size / zoom, k);
            yield return null;
            t += Time.unscaledDeltaTime;
        }
        for (t = 0; t < stay; t += Time.unscaledDeltaTime)
        {
            yield return null;
        }
        Time.timeScale = 1;
        cam.orthographicSize = size;
        transform.position = origin;
        _playing--;
    }
}
