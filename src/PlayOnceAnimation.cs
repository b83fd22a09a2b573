using UnityEngine;

/// <summary>
/// A one-shot effect (beam line, damage number): it goes back to its pool once it has played.
/// </summary>
public class PlayOnceAnimation : MonoBehaviour
{
    public GameObjectPool pool;
    public float playTime = 0.3f;

    private float _timer;

    void OnEnable()
    {
        _timer = playTime;
    }

    void Update()
    {
        _timer -= Time.deltaTime;
        if (_timer <= 0 && pool != null)
        {
            pool.Return(gameObject);
        }
    }
}
