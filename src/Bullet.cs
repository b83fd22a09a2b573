/*
 * Pooled projectile that moves along its own axes each frame and damages Characters it touches.
 * Init resets per-use state when the bullet is borrowed. Update moves it and dies at maxDistance
 * or above local y 1.3. A trigger hit damages the Character it touches and can end the bullet. Die
 * turns off the collider, which also halts Update and guards against dying twice. It then plays a
 * "dying" animation or calls OnMyDestroy directly.
 */
using UnityEngine;

public class Bullet : DamageBody
{
    public Transform[] _pivot = new Transform[1];
    public Vector2 moveSpeed;
    public float maxDistance;
    public bool destroyOnHit;
    protected float _distance;
    public Weapon _weapon;
    private Animator _animator;
    protected bool flipped;
    private int killNum = 0;
    /// <summary>
    /// The Character from the latest trigger contact, cleared once OnDamage handles it.
    /// </summary>
    private Character targetCollider;

    public Animator animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            return _animator;
        }
    }

    public override void Init(GameObjectPool _pool)
    {
        base.Init(_pool);
        collider2D.enabled = true;
        targetCollider = null;
        _distance = 0f;
        killNum = 0;
        if (animator != null)
        animator.SetBool("dying", false);
        }

    public virtual void SetFlipped(bool flipped)
    {
        this.flipped = flipped;
        foreach (Transform trans in _pivot)
        {
            Vector3 scalar = trans.localScale;
            // Flipped gives a positive x scale and unflipped a negative one, keeping the scale's
            // size.
            scalar.x = Mathf.Abs(scalar.x) * (flipped ? 1 : -1);
            trans.localScale = scalar;
        }
    }
    protected override void Update()
    {
        if (!collider2D.enabled)
            return;

        Vector2 deltaPos = moveSpeed * Time.deltaTime;
        // Moving relative to its own transform lets a rotation, such as one set by Bullet_Group,
        // steer the bullet.
        transform.Translate(deltaPos,transform);
        base.Update();
        _distance += deltaPos.magnitude;
        // A maxDistance of zero or less means no range limit. Example: speed (10, 0) at 0.02 s per
        // frame moves 0.2 per frame, so maxDistance 5 ends it after 25 frames.
        if ((maxDistance > 0f && _distance >= maxDistance)|| transform.localPosition.y > 1.3f)
        {
            Die();
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        targetCollider = collider.gameObject.GetComponent<Character>();
        OnAttack();
        if (targetCollider != null)
        {
            OnDamage(targetCollider);
        }
        if (destroyOnHit)
        {
            Die();
        }
    }

    protected virtual void Die()
    {
        if (!collider2D.enabled)
        {
            return;
        }
        // The scene's hit counter rises once per bullet that damaged anything other than a hero,
        // however many it hit.
        if (killNum > 0)
        {
            BattleScene.Instance._hitCounter++;
        }
        collider2D.enabled = false;
        if (animator != null)
        {
            animator.SetBool("dying", true);
        }
        else
        {
            OnMyDestroy();
        }
    }

    public override void OnDamage(Character target)
    {
        if (target == null)
            return;
        if (targetCollider != null && targetCollider.Equals(target))
            targetCollider = null;
        base.OnDamage(target);
        //避免hered被计到里面去
        if (attackType != (int)GoodsType.HERO && !(target is Hero))
        {
            killNum++;
        }
        // Extra effect when the firing hero's original ID is 2. With probability SkillParameter it
        // makes a non-human zombie's head burst.
        if(_weapon != null && _weapon.hero != null && Util.GetOriginalID(_weapon.hero.id) == 2 && Random.value < DataManager.Heroes.GetObject(_weapon.hero.id).SkillParameter && target is Zombie && target.defenceType != (int)DefenceType.HUMAN/*不能灼伤士兵*/)
        {
            (target as Zombie).HeadBoom();
        }
    }
    

}
