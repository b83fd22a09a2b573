/*
 * Pooled fighters share one life cycle here. Init resets a borrowed character to full life. Each
 * Update ticks the invincibility and freeze timers, runs the subclass UpdateBehaviour unless the
 * character is dying, held or ignored, then clamps the position into moveRange. Damage flows from
 * TakeDamage to Die, which drops loot, raises the Die event and hands over to the dying animation
 * or straight to OnDead. OnDead gives back the extra effects and returns the object to its pool.
 * Effects and weapons are borrowed from PoolManager, and effects are tracked by path so OnDead can
 * return them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of everyone who fights: life and damage, healing, death and loot, freezing, knockback,
/// invincibility, the static (held) state, facing, timed extra effects and the mounted weapon.
/// </summary>
public class Character : SceneObject
{
    public int id;
    public float life;
    public float lifeMax;
    public int defenceType;
    public LifeBar lifeBar;
    // 身体节点，翻转时镜像它；为空时镜像自身
    public Transform bodyRoot;
    public Transform weaponMount;
    public Transform hitEffectPos;
    // 碰撞盒半宽半高，用于计算实际距离
    public Vector2 colliderBorder;
    /// <summary>
    /// The default spans x from -1000 to 1000 and y from -2.2 to 0.5; Update clamps the position
    /// into it every frame, dying or not.
    /// </summary>
    public Rect moveRange = new Rect(-1000f, -2.2f, 2000f, 2.7f);
    public List<LootUnit> lootUnits = new List<LootUnit>();
    public bool ignoreUpdate;

    protected GameObjectPool pool;
    protected float moveSpeed;
    protected float freezeTimeScale;
    protected float knockDistanceScale = 1f;
    // 受到伤害的比例，无敌时为 0
    protected float damageScale = 1f;
    protected string hitSound;
    protected string dieSound;

    private Animator _animator;
    private bool _dying;
    private bool _flipped;
    private bool _static;
    private float _freezeTime;
    private float _invincibleTime;
    /// <summary>
    /// Holds the effects on show, keyed by prefab path with one entry per path; ExtraPrefab fills
    /// it and DestroyExtraPrefab empties it.
    /// </summary>
    private Dictionary<string, GameObject> _extraPrefabs = new Dictionary<string, GameObject>();

    public Animator animator
    {
        get
        {
            // Once found, the Animator is cached. A character without one returns null, searched
            // again on each access, and every null check below then skips the animation step.
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            return _animator;
        }
    }

    public bool Dying
    {
        get { return _dying; }
    }

    public bool Freezed
    {
        get { return _freezeTime > 0; }
    }

    protected bool IsStatic
    {
        get { return _static; }
    }

    /// <summary>
    /// Facing: true mirrors the body on x.
    /// </summary>
    public bool Flipped
    {
        get { return _flipped; }
        set
        {
            _flipped = value;
            Transform body = bodyRoot != null ? bodyRoot : transform;
            Vector3 s = body.localScale;
            // Abs keeps the original size, so setting the same value twice leaves the facing
            // unchanged; e.g. scale x 2 becomes -2 when flipped and 2 again when not.
            s.x = Mathf.Abs(s.x) * (value ? -1 : 1);
            body.localScale = s;
        }
    }

    protected float ActualMoveSpeed
    {
        get
        {
            if (_dying || _static)
            {
                return 0;
            }
            // e.g. moveSpeed 3 with freezeTimeScale 0.5 gives 1.5 while frozen; dying or held
            // gives 0.
            return Freezed ? moveSpeed * freezeTimeScale : moveSpeed;
        }
    }

    public virtual void Init(GameObjectPool pool)
    {
        this.pool = pool;
        _dying = false;
        _static = false;
        _freezeTime = 0;
        _invincibleTime = 0;
        damageScale = 1f;
        // Init has to run each time the object comes out of a pool, because a reused character
        // still carries the life, timers and dying animator flag of its last use.
        life = lifeMax;
        if (animator != null)
        {
            animator.speed = 1;
            animator.SetBool("dying", false);
        }
        UpdateLifeBar();
    }

    protected override void Update()
    {
        if (_invincibleTime > 0)
        {
            // Both timers count scaled time and keep running while the character is held or dying;
            // when the freeze ends, Freezing(false) restores the animator speed.
            _invincibleTime -= Time.deltaTime;
            if (_invincibleTime <= 0)
            {
                damageScale = 1f;
            }
        }
        if (_freezeTime > 0)
        {
            _freezeTime -= Time.deltaTime;
            if (_freezeTime <= 0)
            {
                Freezing(false);
            }
        }
        // ignoreUpdate stops only the behaviour; the timers above and the clamp below still run.
        if (!ignoreUpdate && !_dying && !_static)
        {
            UpdateBehaviour();
        }
        // 限制在可活动范围内
        Vector3 p = transform.position;
        p.x = Mathf.Clamp(p.x, moveRange.xMin, moveRange.xMax);
        p.y = Mathf.Clamp(p.y, moveRange.yMin, moveRange.yMax);
        transform.position = p;
    }

    protected virtual void UpdateBehaviour()
    {
    }

    #region 生命
    public virtual bool TakeDamage(float damage, int attackType = 0)
    {
        if (_dying)
        {
            return false;
        }
        // e.g. 10 damage with a table factor of 1.5 deals 15. While invincible, damageScale is 0,
        // so the hit is refused and false is returned.
        damage *= DataManager.GetAttackDefenceFactor(attackType, defenceType) * damageScale;
        if (damage <= 0)
        {
            return false;
        }
        life -= damage;
        ShowDamage(damage, attackType);
        AudioManager.PlaySound(hitSound, 0.1f);
        if (life <= 0)
        {
            life = 0;
            Die();
        }
        UpdateLifeBar();
        return true;
    }

    /// <summary>
    /// Damage as a share of lifeMax, e.g. 0.2 takes a fifth of full life.
    /// </summary>
    public void TakeDamageByScale(float scale, int attackType)
    {
        // The defence factor and damageScale are applied afterwards inside TakeDamage, so an
        // invincible character takes nothing.
        TakeDamage(lifeMax * scale, attackType);
    }

    public virtual void ShowDamage(float damage, int attackType)
    {
    }

    protected void Heal(float value)
    {
        life = Mathf.Min(lifeMax, life + value);
        UpdateLifeBar();
    }

    public virtual void HealByScale(float value, float min = 0f)
    {
        // min sets a floor on the heal: lifeMax 100, value 0.1 and min 20 heal 20, and the result
        // is still capped at lifeMax.
        Heal(Mathf.Max(lifeMax * value, min));
    }

    protected void UpdateLifeBar()
    {
        if (lifeBar != null)
        {
            // A lifeMax of 0 shows an empty bar instead of dividing by zero.
            lifeBar.SetLife(lifeMax > 0 ? life / lifeMax : 0);
        }
    }

    /// <summary>
    /// Starts dying: the dying animation ends in OnDead (at once without an animator), the loot
    /// drops and every listener hears the Die event.
    /// </summary>
    public virtual void Die()
    {
        // This guard turns a second killing hit into a no-op, so loot drops and the Die event
        // fires only once.
        if (_dying)
        {
            return;
        }
        _dying = true;
        life = 0;
        AudioManager.PlaySound(dieSound, 0.1f);
        foreach (LootUnit unit in lootUnits)
        {
            if (unit.lootObj != null && unit.lootCount > 0)
            {
                // StartCoroutine runs each loot coroutine up to its first yield at once, so the
                // first piece appears during this call and the rest follow one per frame.
                StartCoroutine(LootObj(unit, transform.position));
            }
        }
        if (BattleScene.Instance != null)
        {
            BattleScene.Instance.EventBus.Raise(EventBus.EventType.Die, this);
        }
        if (animator != null)
        {
            animator.SetBool("dying", true);
        }
        else
        {
            OnDead();
        }
    }

    /// <summary>
    /// End of the dying animation: the character goes back to its pool.
    /// </summary>
    public virtual void OnDead()
    {
        // The keys are copied first because DestroyExtraPrefab removes entries, which would break
        // iterating over the dictionary itself.
        foreach (string path in new List<string>(_extraPrefabs.Keys))
        {
            DestroyExtraPrefab(path);
        }
        if (pool != null)
        {
            pool.Return(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    protected IEnumerator LootObj(LootUnit lootUnit, Vector3 pos)
    {
        string path = lootUnit.lootObj.GetComponent<Loot>().resourcePath;
        for (int i = 0; i < lootUnit.lootCount; i++)
        {
            // Every piece starts at the death position and carries lootValue; Init takes its pool
            // from PoolManager by the resource path that the loot prefab names.
            GameObject go = PoolManager.Instance.BorrowResource(path);
            BattleScene.Instance.enemiesRoot.AttachChild(go.transform, false);
            go.transform.position = pos;
            Loot loot = go.GetComponent<Loot>();
            loot.Init(PoolManager.Instance._resourcePool[path]);
            loot.resourcePath = path;
            loot.value = lootUnit.lootValue;
            loot.StartAppearAnim();
            yield return null;
        }
    }
    #endregion

    #region 状态
    public virtual bool Freeze(float duration)
    {
        if (_dying || duration <= 0)
        {
            return false;
        }
        if (!Freezed)
        {
            // Freezing(true) runs only on the change into frozen, and the longer of the remaining
            // and new times is kept: with 2 s left, Freeze(1) still leaves 2 s.
            Freezing(true);
        }
        _freezeTime = Mathf.Max(_freezeTime, duration);
        return true;
    }

    /// <summary>
    /// Freezing slows the animation to the freeze time scale, and restores it when it ends.
    /// </summary>
    public virtual void Freezing(bool state)
    {
        if (animator != null)
        {
            animator.speed = state ? freezeTimeScale : 1;
        }
    }

    /// <summary>
    /// Pushes the character back against its facing, scaled by its knock distance.
    /// </summary>
    public virtual void Knockback(float dist)
    {
        if (_dying || _static || dist == 0)
        {
            return;
        }
        // The sign follows the facing, then knockDistanceScale scales it: dist 1 with a scale of
        // 0.5 moves 0.5 units.
        if (_flipped)
        {
            dist = -dist;
        }
        StartCoroutine(Push(dist * knockDistanceScale));
    }

    protected virtual IEnumerator Push(float dx)
    {
        float duration = 0.2f;
        float t = 0;
        while (t < duration)
        {
            // Each step is cut to the time left, so the moves add up to exactly dx over 0.2 s of
            // scaled time; the clamp in Update can still stop it at moveRange.
            float step = Mathf.Min(Time.deltaTime, duration - t);
            transform.Translate(dx * step / duration, 0, 0);
            t += step;
            yield return new WaitForFixedUpdate();
        }
    }

    public void Invincible(float duration)
    {
        damageScale = 0;
        // Overlapping calls keep the longest remaining time, and Update sets damageScale back to 1
        // when it runs out.
        _invincibleTime = Mathf.Max(_invincibleTime, duration);
    }

    public void SetStatic()
    {
        _static = true;
        if (animator != null)
        {
            // Speed 0 holds the pose; SetUnStatic gives back the freeze speed if a freeze is still
            // running, or 1 otherwise.
            animator.speed = 0;
        }
    }

    public virtual void SetUnStatic()
    {
        _static = false;
        if (animator != null)
        {
            animator.speed = Freezed ? freezeTimeScale : 1;
        }
    }

    public virtual void UpdateFlipping(Vector3 moveDir)
    {
        // A zero x keeps the current facing, so a purely vertical move doesn't turn the character.
        if (moveDir.x < 0)
        {
            Flipped = true;
        }
        else if (moveDir.x > 0)
        {
            Flipped = false;
        }
    }

    /// <summary>
    /// Backwards walk while moving against the facing.
    /// </summary>
    public void OnReversed(bool reversed)
    {
        animator.SetBool("reversed", reversed);
    }

    public virtual void OnAttack()
    {
    }

    public virtual IEnumerator AppearEffect(float deltaX = 0)
    {
        yield return null;
    }
    #endregion

    #region 附加特效
    /// <summary>
    /// Shows an effect at pos under parent (this character by default) after delayTime, and takes it
    /// away after lastTime; a lastTime of 0 or less keeps it until DestroyExtraPrefab. The callback
    /// runs when the effect ends (at once when it is kept). One effect per path.
    /// </summary>
    public void AddExtraPrefab(string prefabPath, Vector3 pos, float delayTime, float lastTime, Transform parent = null, Action callback = null)
    {
        StartCoroutine(ExtraPrefab(prefabPath, pos, delayTime, lastTime, parent, callback));
    }

    private IEnumerator ExtraPrefab(string prefabPath, Vector3 pos, float delayTime, float lastTime, Transform parent, Action callback)
    {
        if (delayTime > 0)
        {
            yield return new WaitForSeconds(delayTime);
        }
        GameObject go;
        if (!_extraPrefabs.TryGetValue(prefabPath, out go))
        {
            go = PoolManager.Instance.BorrowResource(prefabPath);
            (parent != null ? parent : transform).AttachChild(go.transform, true);
            go.transform.localPosition = pos;
            _extraPrefabs[prefabPath] = go;
        }
        // WaitForSeconds uses scaled time, so slow motion lengthens both the delay and the
        // lifetime.
        if (lastTime > 0)
        {
            yield return new WaitForSeconds(lastTime);
            DestroyExtraPrefab(prefabPath);
        }
        if (callback != null)
        {
            callback();
        }
    }

    public void DestroyExtraPrefab(string prefabPath)
    {
        GameObject go;
        // A path not on show does nothing here, so a timed removal that comes after OnDead's
        // clear-out has no effect.
        if (_extraPrefabs.TryGetValue(prefabPath, out go))
        {
            _extraPrefabs.Remove(prefabPath);
            PoolManager.Instance.ReturnResource(prefabPath, go);
        }
    }
    #endregion

    /// <summary>
    /// Mounts the weapon model named after the weapon id under weaponMount and hands it the data.
    /// </summary>
    protected void AttachWeapon(WeaponData weaponData)
    {
        GameObject go = PoolManager.Instance.BorrowResource(weaponData.PrefabPath);
        // The id becomes the model object's name, and weapon.hero ties the weapon back to this
        // character before updateUI receives the data.
        go.name = weaponData.Id.ToString();
        weaponMount.AttachChild(go.transform, true);
        Weapon weapon = go.GetComponent<Weapon>();
        weapon.hero = this;
        weapon.updateUI(weaponData);
    }
}
