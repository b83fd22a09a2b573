using UnityEngine;

/// <summary>
/// The bomber bought with a revive: it crosses the screen, drops bombCount bombs (the first after
/// startBombTime, then one every bombCooldownTime) on every enemy in view, then revives the hero and
/// goes back to its pool.
/// </summary>
public class ResurrectionFighter : MonoBehaviour
{
    public float speed = 6f;
    public float viewHalfWidth = 8f;

    private GameObjectPool _pool;
    private int _bombs;
    private float _timer;
    private float _cooldown;
    private float _damage;

    public void Init(GameObjectPool pool)
    {
        _pool = pool;
    }

    public void Show(int bombCount, float startBombTime, float bombCooldownTime, float bombDamage)
    {
        _bombs = bombCount;
        _timer = startBombTime;
        _cooldown = bombCooldownTime;
        _damage = bombDamage;
        transform.position = Camera.main.transform.position + new Vector3(-viewHalfWidth, 2f, 0);
    }

    void Update()
    {
        transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
        _timer -= Time.deltaTime;
        if (_timer > 0)
        {
            return;
        }
        if (_bombs > 0)
        {
            _bombs--;
            _timer = _cooldown;
            Bomb();
            return;
        }
        BattleScene.Instance.Rseurrection();
        _pool.Return(gameObject);
    }

    private void Bomb()
    {
        BattleScene.Instance.ShakeScreen(0, 0.05f, 0.3f, 2, true);
        float cx = Camera.main.transform.position.x;
        foreach (Character enemy in BattleScene.Instance.GetEnemies())
        {
            if (!enemy.Dying && Mathf.Abs(enemy.transform.position.x - cx) <= viewHalfWidth)
            {
                enemy.TakeDamage(_damage);
            }
        }
    }
}
