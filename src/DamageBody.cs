using UnityEngine;

/// <summary>
/// Base of the pooled damage carriers (bullets). A hit damages, freezes and knocks back its target;
/// a carrier with a damage range also hits every enemy inside that box when it strikes.
/// </summary>
public class DamageBody : SceneObject
{
    public int attackType;
    public float damage;
    public Vector2 damageRange;
    public float FreezingTime;
    public string hitSound;
    public float Knockback;

    protected GameObjectPool pool;

    public virtual void Init(GameObjectPool pool)
    {
        this.pool = pool;
    }

    /// <summary>
    /// Area strike: every live enemy within damageRange of the carrier takes the hit.
    /// </summary>
    protected void OnAttack()
    {
        if (damageRange.x <= 0 && damageRange.y <= 0)
        {
            return;
        }
        foreach (Character c in BattleScene.Instance.GetEnemies())
        {
            Vector3 d = c.transform.position - transform.position;
            if (!c.Dying && Mathf.Abs(d.x) <= damageRange.x && Mathf.Abs(d.y) <= damageRange.y)
            {
                OnDamage(c);
            }
        }
    }

    /// <summary>
    /// Zombie bullets hurt only the player's side; the player's bullets hurt everything else.
    /// </summary>
    public virtual void OnDamage(Character target)
    {
        bool friend = this is ZombieBullet ? target is Zombie : (target is Hero || target is Mech);
        if (friend || target.Dying)
        {
            return;
        }
        if (target.TakeDamage(damage, attackType))
        {
            AudioManager.PlaySound(hitSound, 0.1f);
            target.Freeze(FreezingTime);
            target.Knockback(Knockback);
        }
    }

    protected void OnMyDestroy()
    {
        if (pool != null)
        {
            pool.Return(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
