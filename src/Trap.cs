/*
 * Scene hazard configured from the ZombieData row with its id: range, interval, damages, sounds
 * and scale. While attacking is enabled, Update counts down the interval and calls OnAttack.
 * OnAttack damages the hero and every non-dying enemy inside a box around the damage center.
 * OnCanAttack and OnStopAttack switch attacking on and off, and OnDead returns the object to its
 * pool or destroys it.
 */
using UnityEngine;

public class Trap : SceneObject
{
    public int id;
    public float attackRangeX;
    public float attackRangeY;
    public float damageToHero;
    public float damageToZombie;

    protected float _damageToHero;
    protected float _damageToZombie;
    public Animator animator;
    public int AttackType;
    public Transform center;
    protected Transform _currDamageCenter;
    public float damageInterval;
    protected float _damageInterval;

    protected string appearSoundFilePath;
    protected string attackSoundFilePath;
    protected bool _canAttack;

    protected GameObjectPool pool;

    public float maxPosY;
    public float minPosY = -1.9f;

    // Use this for initialization
    void Start()
    {
        InitData();
    }
	
	/// <summary>
	/// Storing the pool lets OnDead return the object instead of destroying it; InitData also runs
	/// from Start.
	/// </summary>
	public virtual void Init(GameObjectPool pool) { 
		this.pool = pool;
		InitData();
	}
	
	protected virtual void InitData()
    {
        ZombieData data = DataManager.Zombies.GetObject(id);
        if (data == null)
        {
            throw new UnityException("Can't find trap data");
        }
        this.attackRangeX = data.AttackRangeX;
        this.attackRangeY = data.AttackRangeY;
        this.damageInterval = data.AttackInterval;
        this.damageToHero = data.Damage;
        // Damage to enemies is read from the row's BulletSpeed field.
        this.damageToZombie = data.BulletSpeed;
        appearSoundFilePath = data.StartChastSoundPath;
        attackSoundFilePath = data.AttackSoundPath;

        // MoveSpeed 1 moves the trap to the hero's x and y, keeping its own z.
        if (data.MoveSpeed == 1)
        {
            float x = BattleScene.Instance.hero.transform.position.x;
            float y = BattleScene.Instance.hero.transform.position.y;
            transform.position = new Vector3(x, y, transform.position.z);
        }
        // With the default minPosY and a maxPosY left at 0, y ends between -1.9 and 0.
        float _y = Mathf.Clamp(transform.position.y, minPosY, maxPosY);
        transform.position = new Vector3(transform.position.x, _y, transform.position.z);
        transform.localScale = defaultlocalScale * data.PrefabScale;

        _damageInterval = damageInterval;
        _damageToHero = damageToHero;
        _damageToZombie = damageToZombie;
        _currDamageCenter = center;
    }
	
	// Update is called once per frame
	protected override void Update ()
	{
	    if (!_canAttack)
	    {
	        return;
	    }
        // A zero or negative interval turns off timed attacks; OnCanAttack still strikes once.
        if (damageInterval <= 0)
            return;
        _damageInterval -= Time.deltaTime;
        if (_damageInterval < 0)
        {
            OnAttack();
            // The timer resets to the full interval, so any overshoot past zero is dropped.
            _damageInterval = damageInterval;
        }
	}

    public virtual void OnAttack()
    {
        if (BattleScene.Instance.isComplete)
            return;

        Character hero = BattleScene.Instance.hero;
        if (hero == null)
            return;

        Vector3 dis = hero.transform.position - _currDamageCenter.position;
        // The hit test is a box: for example, range 1 by 0.5 hits a hero 0.8 to the right and 0.3
        // up, but not one 0.6 up.
        if(Mathf.Abs(dis.x) <= attackRangeX && Mathf.Abs(dis.y) <= attackRangeY) {
            hero.TakeDamage(_damageToHero);
        }
        Character[] enemies = BattleScene.Instance.GetEnemies();
        foreach (Character c in enemies)
        {
            if (c.Dying)
                continue;

            dis = c.transform.position - _currDamageCenter.position;
            if (Mathf.Abs(dis.x) <= attackRangeX && Mathf.Abs(dis.y) <= attackRangeY)
            {
                // Enemies take scaled damage with the trap's AttackType; the hero takes plain
                // damage.
                c.TakeDamageByScale(_damageToZombie, AttackType);
            }
        }

        // The attack sound plays even when nothing was in range.
        if (attackSoundFilePath != null)
        {
            AudioManager.PlaySound(attackSoundFilePath);
        }
    }

    public virtual void OnDead()
    {
        if (pool != null)
        {
            pool.Return(gameObject);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }

    public virtual void OnStopAttack()
    {
        this._canAttack = false;
    }

    public virtual void OnCanAttack()
    {
        this._canAttack = true;
        OnAttack();
    }

    public void OnFirstSound()
    {
        AudioManager.PlaySound(appearSoundFilePath);
    }
}
