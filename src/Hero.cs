/*
 * Drives the player hero in battle. UpdateBehaviour runs each frame through the appearance
 * walk-in, passive healing and play-time counting, then moves the hero according to the current
 * HeroState, which rolling, knockback and appearance switch between. Weapons come from the weapons
 * array at weaponIndex: UpdateWeapon activates the model and refreshes the battle UI, and OnFire
 * spends and saves ammo before firing currWeapon. Damage passes through an armor formula, and a
 * free resurrection on death refills ammo and reruns Init. Rolling swaps in a tween, a trigger
 * collider and a smaller box, and OnFinishRoll puts them back.
 */
using UnityEngine;
using System.Collections;

using P31RestKit;

public class Hero : Character
{
    public HeroState _heroState;
    public HeroState heroState{
        get{return _heroState;}
        set{_heroState = value;}
    }
    public BattleWeapon[] weapons;//武器
    /// <summary>
    /// Index into weapons of the equipped slot; GetWeaponData resolves it to table data.
    /// </summary>
    public int weaponIndex;
    public int favoriteWeapon;
    public float weaponBuff;
    public float armor;
    public bool _shooting;
    private int _gunType;//可能没有用

    public bool NotReduceAmmoFlag = false; // 不减弹药标记

    /// <summary>
    /// Seconds since the last passive heal for original hero id 1.
    /// </summary>
    private float _tickTimer;

    public bool outMechIng
    {
        get{return _outMechIng;}
    }
    /// <summary>
    /// While true, UpdateBehaviour stops after counting play time, leaving the out-of-mech
    /// animation in charge.
    /// </summary>
    private bool _outMechIng = false;

    public float rollDist;
    public TweenPosition[] rollTwps;
    /// <summary>
    /// Tween chosen by UpdateWeapon: rollTwps[0] for knives, rollTwps[1] otherwise.
    /// </summary>
    private TweenPosition rollTwp;
    private float _rollDamage = 0; 
    /// <summary>
    /// Each hit varies by ±10%, so a base of 500 deals 450 to 550.
    /// </summary>
    private float _realRollDamage
    {
        get
        {
            return _rollDamage * Random.Range(0.9f, 1.1f);
        }
    }
    private float rollCoolDown; 

    /// <summary>
    /// Passive heal period in seconds.
    /// </summary>
    private float tickInterval = 1f;



    /// <summary>
    /// Collider box captured in InitData so OnFinishRoll can undo the roll's smaller box.
    /// </summary>
    private Vector2 OriginalColliderSize;
    private Vector2 OriginalColliderCneter;

    public bool changeWeaponAmmo = false;

    public bool freeResurrection = false;
    //打发停止所属的武器
    private int lastGun;

    public Weapon currWeapon;
    /// <summary>
    /// Seconds left in the switch delay. OnFire refuses and the shooting flag stays off until it
    /// reaches zero.
    /// </summary>
    private float changeWeaponTime;

    public override void Init(GameObjectPool pool)
    {
        // Stats are loaded before base.Init runs. lastGun is cleared on every Init, including
        // resurrection.
        InitData();
        base.Init(pool);
        NotReduceAmmoFlag = false;
        lastGun = -1;
    }

    public float appearDeltaX = 0;
    public float appearTime = 0;
    /// <summary>
    /// Starts a walk-in of deltaX lasting at most time seconds, facing the direction of travel.
    /// </summary>
    public void AppearEffects(float deltaX, float time)
    {
        heroState = HeroState.Appearing;
        this.Flipped = (deltaX < 0);
        appearDeltaX = deltaX;
        appearTime = time;
    }
    /// <summary>
    /// Returns true while the walk-in is moving the hero, so UpdateBehaviour skips control for that
    /// frame.
    /// </summary>
    public bool UpdateAppearEffects()
    {
        if(heroState != HeroState.Appearing)
            return false;
        if(appearTime <= 0)
        {
            heroState = HeroState.Other;
            return false;
        }
        // Ends once the remaining distance no longer points the way the hero faces, meaning the
        // target was passed.
        if( ( appearDeltaX <= 0 && !Flipped) || (appearDeltaX >= 0 && Flipped))
        {
            heroState = HeroState.Other;
            return false;
        }
        Vector3 dir = new Vector3(appearDeltaX,0,0);
        dir = dir.normalized;
        Vector3 pos = this.transform.position + Time.deltaTime * ActualMoveSpeed * dir;
        this.transform.position = pos;
        // Example: deltaX 2, speed 4 and a 0.1 s frame move the hero 0.4 and leave 1.6.
        appearDeltaX -= Time.deltaTime * ActualMoveSpeed * dir.x;
        appearTime -= Time.deltaTime;
        return true;
    }

    public virtual void InitData()
    {
        animator.SetBool("dying", false);
        HeroData heroData = DataManager.Heroes.GetObject(id);
        moveSpeed = heroData.MoveSpeed;
        // Life and armor scale with the battle buff: LifeMax 1000 with a buff of 0.2 gives 1200.
        lifeMax = heroData.LifeMax * (1.0f + BattleScene.Instance.FightingBuff);
        favoriteWeapon = heroData.FavoriteWeaponID;
        weaponBuff = heroData.WeaponBuff;
        armor = heroData.Armor * (1.0f + BattleScene.Instance.FightingBuff);
        hitSound = heroData.HurtSoundPath;
        dieSound = heroData.DieSoundPath;
        rollCoolDown = heroData.RollCoolDown;
        rollDist = heroData.RollSpeedScaleCorrection;

        transform.localScale = defaultlocalScale * heroData.PrefabScale;

        heroState = HeroState.Other;

        // Original hero id 2 rolls for 120 per level and others for 100, so level 5 gives 600 or
        // 500.
        if (Util.GetOriginalID(id) == 2)
        {
            _rollDamage = Util.GetLevel(id) * 120;
        }
        else
        {
            _rollDamage = Util.GetLevel(id) * 100;
        }
        BoxCollider2D C = this.GetComponent<BoxCollider2D>();
        OriginalColliderSize = C.size;
        OriginalColliderCneter = C.center;

        // Levels with id zero or below grant a free resurrection on death.
        if(BattleScene.Instance.levelData.Id <= 0)
        {
            freeResurrection = true;
        }

    }

    /// <summary>
    /// Returns null for an out-of-range index, an empty slot or weapon id 0.
    /// </summary>
    public WeaponData GetWeaponData(int index)
    {
        if(index < 0 || index >= weapons.Length || weapons[index] == null)
        {
            return null;
        }
        int id = weapons[index].WeaponId;
        if(id == 0)
        {
            return null;
        }
        return DataManager.Weapons.GetObject(id);
    }
    public void UpdateWeapon(WeaponData weaponData = null, bool sound = true)
    {
        // With no argument, the equipped slot's data is used.
        if (weaponData == null)
            weaponData = GetWeaponData(weaponIndex);
        // Model children are named by weapon id; a missing one is attached first and then
        // activated.
        Transform weaponModel = weaponMount.SetChildActive(weaponData.Id.ToString());
        if(weaponModel == null)
        {
            AttachWeapon(weaponData);
            weaponModel = weaponMount.SetChildActive(weaponData.Id.ToString());
        }
        animator.SetInteger("weaponType", weaponData.AnimType);
        animator.ResetTrigger("shootTrigger");
        if(sound)
            AudioManager.PlaySound(weaponData.EquipSoundPath);
        
        // With ignoreUpdate set, only the model, animator and sound change. Roll style, switch
        // delay, currWeapon and UI stay as they were.
        if(ignoreUpdate)
            return;

        if (weaponData.WeaponType == (int)WeaponType.Knife)
        {
            rollTwp = rollTwps[0];//翻滚
            BattleUIController.Instance.rollButton.ChangeToSprintButton();
        }
        else
        {
            rollTwp = rollTwps[1];//冲刺
            BattleUIController.Instance.rollButton.ChangeToSprintButton(false);
        }

        changeWeaponTime = 0.1f;
        
        // currWeapon is what Fire calls, so it must follow the activated model.
        currWeapon = weaponModel.GetComponent<Weapon>();

        BattleUIController.Instance.weaponCooldown = weaponData.Cooldown;
        BattleUIController.Instance._weaponCooldown = 0;
        BattleUIController.Instance._switchButton.RefreshWeaponBar();
        BattleUIController.Instance.RefreshAmmotext();//武器换了，显示弹药数量
    }

    /// <summary>
    /// Switches between knife and gun slots. Going to a knife, it picks the first knife slot and
    /// remembers the gun index; going back, it returns to that index or, if none, to the first gun
    /// slot. If no matching slot exists, the index is unchanged but UpdateWeapon still reruns for
    /// the current weapon.
    /// </summary>
    public void ChangeToDao(bool toDao)
    {
        WeaponData weaponData = GetWeaponData(weaponIndex);
        if(toDao)
        {
            if(weaponData.WeaponType != (int)WeaponType.Knife)
            {
                for(int index = 0; index < weapons.Length; index ++)
                {
                    BattleWeapon battleWeapon = weapons[index];
                    if(battleWeapon == null || battleWeapon.WeaponId == 0)
                    {
                        continue;
                    }
                    WeaponData data = DataManager.Weapons.GetObject(battleWeapon.WeaponId);
                    if(data.WeaponType == (int)WeaponType.Knife)
                    {
                        lastGun = weaponIndex;
                        weaponIndex = index;
                        break;
                    }
                }
                UpdateWeapon(null);
            }
        }
        else
        {
            if(weaponData.WeaponType == (int)WeaponType.Knife)
            {
                if(lastGun != -1)
                {
                    weaponIndex = lastGun;
                }
                else
                {
                    for(int index = 0; index < weapons.Length; index ++)
                    {
                        BattleWeapon battleWeapon = weapons[index];
                        if(battleWeapon == null || battleWeapon.WeaponId == 0)
                        {
                            continue;
                        }
                        WeaponData data = DataManager.Weapons.GetObject(battleWeapon.WeaponId);
                        if(data.WeaponType == (int)WeaponType.Gun)
                        {
                            weaponIndex = index;
                            break;
                        }
                    }
                }
                UpdateWeapon(null);
            }
        }
    }

    public void ResetAllState()  // 重置角色状态
    {
        this._shooting = false;
        animator.SetBool("moving",false);
        animator.SetBool("shooting",_shooting);
        animator.ResetTrigger("shootTrigger");
        BattleUIController.Instance.daoButton.ResetDao();
    }

    //回血
    public override void HealByScale(float value, float min = 0f)
    {
        base.HealByScale(value, min);
        AddExtraPrefab(PoolManager.AddBloodFilePath, Vector3.zero, 0, 0.5f);
        AudioManager.PlaySound(AudioManager.healFilePath);
    }

    protected override void UpdateBehaviour()
    {
        // A walk-in takes priority over everything else this frame.
        if(UpdateAppearEffects())
        {
            animator.SetBool("moving",true);
            return ;
        }
        // Original hero id 1 regenerates lifeMax times SkillParameter once per second.
        if (Util.GetOriginalID(id) == 1)
        {
            _tickTimer += Time.deltaTime;
            if (_tickTimer >= tickInterval)
            {
                _tickTimer = 0f;
                Heal(lifeMax * DataManager.Heroes.GetObject(id).SkillParameter);
            }
        }
        // Play time counts even while control, breaking or the out-of-mech animation block
        // movement.
        BattleScene.Instance.PlayTime += Time.deltaTime;
        if(_outMechIng) 
            return;
        if(BattleScene.Instance.isBreaking)
        {
            animator.SetBool("break", true);
            return;
        }
        if(!BattleScene.Instance.heroControl)
        {
            animator.SetBool("moving", false);
            animator.SetBool("shooting", false);
            animator.ResetTrigger("shootTrigger");
            BattleUIController.Instance.daoButton.styles = 0;
            return;
        }
        bool moving = false;
        if( heroState.Equals(HeroState.Rolling) )
        {
            animator.SetBool("rolling", true);
        }
        else if(heroState.Equals(HeroState.KnockBacking))
        {
            Debug.Log("播放击退动画");
        }
        else if(heroState.Equals(HeroState.Other))
        {
            WeaponData weaponData = GetWeaponData(weaponIndex);
            // A knife stops movement while it is swinging.
            if( weaponData.WeaponType == (int)WeaponType.Knife && _shooting )
            {
                moving = false;
            }
            else
            {
                Vector3 dir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
                moving = (dir.sqrMagnitude > 0);

                //      攻击时的速度为基础速度的70%
                dir.Normalize();
                // Only guns slow movement while the Fire axis is held. The vector is normalized
                // first, so diagonals are not faster.
                if (SimInput.GetAxis("Fire") != 0 && weaponData.WeaponType == (int)WeaponType.Gun)
                    dir *= 0.7f;                

                Vector3 pos = this.transform.position + Time.deltaTime * dir * ActualMoveSpeed;
                this.transform.position = pos;
            }
        }
        
        animator.SetBool("moving", moving);

        // The switch delay hides the shooting pose even if _shooting is set.
        if (changeWeaponTime > 0.0f)
        {
            changeWeaponTime -= Time.deltaTime;
            animator.SetBool("shooting", false);
        }
        else
        {
            animator.SetBool("shooting", _shooting);
        }
        
        animator.SetInteger("Dao",BattleUIController.Instance.daoButton.styles);
    }

    /// <summary>
    /// Returns whether a shot was started; returns false during the switch delay or when out of
    /// ammo.
    /// </summary>
    public bool OnFire()
    {
        if(changeWeaponTime > 0)
            return false;
        WeaponData weaponData = GetWeaponData(weaponIndex);
        if(weaponData.WeaponType == (int)WeaponType.Knife)
        {
            BattleUIController.Instance.daoButton.styles = 1;   // 得到打到选中状态
        }

        // Weapons with AmmoCapacity 0 skip this check. Otherwise firing stops when the magazine is
        // empty and at most one box is left, and the buy-ammo prompt is raised instead.
        if (weaponData.AmmoCapacity > 0 && weapons[weaponIndex].Ammo <= 0 && weapons[weaponIndex].AmmoBox <= 1)
        {
            BattleUIController.Instance.ShowBuyAmmo(true);
            SimInput.SetAxis("Buy Ammo", 2f);
            BattleUIController.Instance.BuyAmmoShake();
            AudioManager.PlaySound(weaponData.OutOfAmmoSoundPath);
            return false;
        }
        else
        {   
            animator.SetTrigger("shootTrigger");
            // Ammo is taken first and handed back below only for the loot weapon in the team level
            // while NotReduceAmmoFlag is set.
            weapons[weaponIndex].Ammo--;
            
            if (NotReduceAmmoFlag && BattleScene.Instance.LootWeaponID != -1 && 
                BattleScene.Instance.levelData.Id == (int)ELevelType.LEVELTYPE_TEAM &&     // 只有组队关卡 才启用此功能
                weapons[weaponIndex].WeaponId == BattleScene.Instance.LootWeaponID)      // 判断 当前的武器 是否 是掉落的武器
                weapons[weaponIndex].Ammo++;    // 给当前武器加弹药  这样做 是为了 在 删除血量的同时 不删除弹药
          
            GameRunningData.SaveWeaponAmmo(weapons[weaponIndex]);//减弹药就存档一次
            _shooting = true;
            // For animation-triggered weapons, Fire is left to OnAttack.
            if (!weaponData.TriggerFireByAnimation)
            {
                Fire();
            }
            BattleUIController.Instance.RefreshAmmotext();//射击后，显示弹药数量
            return true;
        }
    }

    public void Fire()
    {
        if(currWeapon != null)
            currWeapon.Fire();
    }

    void showGuide()
    {
        GuideUIControler.m_pIns.StartGuideZoneByID(21);
    }
    public override bool TakeDamage(float damage, int attackType = (int)AttackType.COMMON )
    {
		// In levels with id above zero, a guide zone is scheduled one second after each hit.
		if( BattleScene.Instance.levelData.Id > 0 )
		{
			Invoke("showGuide", 1);
		}
        float currArmor = armor;
        // Original hero id 3 gains armor at low life. Level 10 gives a threshold of 0.25, so below
        // 25% life the armor is multiplied by 1 plus SkillParameter.
        if(Util.GetOriginalID(id) == 3)
        {
            float scale = 0.2f + Util.GetLevel(id)/200.0f;
            if (life/lifeMax < scale)
            {
                currArmor *= (1 + DataManager.Heroes.GetObject(id).SkillParameter);
            }
        }
        // Equivalent to damage / (1 + 0.06 * armor): armor 50 cuts 100 damage to 25, and armor 0
        // leaves it whole.
        damage -= damage * currArmor * 0.06f / (1 + currArmor * 0.06f);
        // Feedback plays only when the base class reports the damage landed.
        if(base.TakeDamage(damage, attackType))
        {
            BattleScene.Instance.ShakeScreen(0, 0.02f, 0.08f, 1, false);
            BattleUIController.Instance.ShowDamageEffect();
            DamageOuch.ShowOuch(transform.position + new Vector3(0, 1.2f, 0));
            return true;
        }
        return false;
    }

    public override void Die()
    {
        base.Die();
        weaponMount.gameObject.SetActive(false);
        // Resurrection runs at once inside Die.
        if (freeResurrection)
            Resurrection();
    }
    public override void OnDead()
    {
        // Animator speed 0 freezes the death pose before the game-over flow.
        animator.speed = 0;
        BattleUIController.Instance.daoButton.ResetDao();
        BattleScene.Instance.GameOver();
        AudioManager.PlaySound(AudioManager.ZhenZuoFilePath);
    }

    public void Resurrection()
    {
        AudioManager.PlaySound(AudioManager.ResurrectionFilePath);
        AudioManager.PlaySound(AudioManager.ChongHuoFilePath);
        // Empty magazines refill to capacity and partly full ones are kept; every box count resets
        // to its maximum.
        foreach(BattleWeapon battleWeapon in weapons)
        {
            if(battleWeapon == null || battleWeapon.WeaponId == 0)
            {
                continue;
            }
            WeaponData data = DataManager.Weapons.GetObject(battleWeapon.WeaponId);
            battleWeapon.Ammo = battleWeapon.Ammo <= 0?data.AmmoCapacity:battleWeapon.Ammo;
            battleWeapon.AmmoBox = data.AmmoBoxMax;
        }
        weaponMount.gameObject.SetActive(true);
        // Init reruns InitData and the base setup on the same pool.
        Init(pool);

		// The resurrection effect lasts as long as the invincibility.
		float invincibleTime = 5;
        
        Invincible(invincibleTime);

        AddExtraPrefab(PoolManager.ResurrectionFilePath, Vector3.zero, 0, invincibleTime);
        BattleUIController.Instance.RefreshAmmotext();
    }

    public override void OnAttack()
    {
        Fire();
    }

    public void ColliderAttack(Character c, int which)
    {
        // Collider hits only count when the current weapon is a dagger.
        if(currWeapon is Weapon_Dagger)
        {
            (currWeapon as Weapon_Dagger).ColliderAttack(c, which);
        }
    }

    //冰冻人物
    public override bool Freeze(float duration)
    {
        // The frozen effect is shown only if the base class accepted the freeze, and for the same
        // duration.
        if (base.Freeze(duration))
        {
            AddExtraPrefab(PoolManager.FrozenFilePath, Vector3.zero, 0, duration);
            return true;
        }
        return false;
    }

    public override void Knockback(float dist)
    {

        // Dying, static or rolling heroes ignore knockback.
        if (Dying) 
            return;
        if (IsStatic) 
            return;
        if (heroState.Equals(HeroState.Rolling))
            return;

        // The push goes against the facing direction.
        if (!Flipped)
            dist = -dist;
        
        // Stopping every tween cancels a roll or other scripted move before the push.
        foreach (TweenPosition t in transform.GetComponents<TweenPosition>())
            t.enabled = false;
        dist *= knockDistanceScale;
        heroState = HeroState.KnockBacking;

        animator.SetBool("shooting", false);
        StartCoroutine(Push(dist)); 
    }
    
    protected override IEnumerator Push(float dx)
    {
        // dx is a speed that decays by 12 per second toward zero, so starting from -3 the push
        // lasts about 0.25 s. The loop also ends when a collision resets the state.
        float deDx = -12 * Mathf.Sign(dx);
        while ((deDx > 0 && dx < 0 || deDx < 0 && dx > 0) && heroState.Equals(HeroState.KnockBacking))
        {
            dx += deDx * Time.deltaTime;
            float moveX = dx * Time.deltaTime;
            transform.Translate(moveX, 0, 0);
            yield return new WaitForFixedUpdate();
        }
        OnFinishKnockBack();
    }

    public void OnFinishKnockBack()
    {
        heroState = HeroState.Other;
        Debug.Log("停止播放击退动画");
    }

    public void OnFinishRoll()
    {
        // Undoes OnRoll by turning the tween off and restoring a solid collider and the box
        // captured in InitData.
        rollTwp.enabled = false;
        heroState = HeroState.Other;
        animator.SetBool("rolling", false);
        this.collider2D.isTrigger = false;
        //是道解脱
       BattleUIController.Instance.daoButton.ResetDao();
        BoxCollider2D C = this.GetComponent<BoxCollider2D>();
        C.size = OriginalColliderSize;
        C.center = OriginalColliderCneter;
    }
    public void OnRoll(Vector3 move)
    {
        // A negative move speed blocks rolling.
        if (moveSpeed < 0) 
            return;
        this.collider2D.isTrigger = true;
        heroState = HeroState.Rolling;

        // Facing is updated first so the offset below uses the new direction.
        UpdateFlipping(move);

        AudioManager.PlaySound(AudioManager.HeroRoll);

        // The roll covers rollDist along the facing; rollDist 3 while flipped ends at x-3.
        Vector3 offset = new Vector3(rollDist * (Flipped ? -1 : 1), 0, 0);
        rollTwp.from = transform.position;
        rollTwp.to = rollTwp.from + offset;
        rollTwp.enabled = true;
        rollTwp.ResetToBeginning();
        // With damageScale 0, no invincibility window is added.
        if (damageScale != 0)
            Invincible(0.4f);
        BattleUIController.Instance.rollButton.StartRoll(rollCoolDown);

        // 冲刺收枪
        this._shooting = false;

        // 冲刺调整角色碰撞盒
        BoxCollider2D C = this.GetComponent<BoxCollider2D>();
        // A lower box is used during the roll; OnFinishRoll restores it.
        C.size = new Vector2(OriginalColliderSize.x, 0.64f);
        C.center = new Vector2(OriginalColliderCneter.x, 0.26f);
    }
    public void OnOutMech()
    {
        // The collider becomes a trigger and short invincibility is given while leaving the mech;
        // OnFinishOutMech reverts the collider and flag.
        this.collider2D.isTrigger = true;
        if (damageScale != 0)
            Invincible(0.4f);
        _outMechIng = true;

        animator.SetBool("outMech",_outMechIng);
    }
    public void OnFinishOutMech()
    {
        this.collider2D.isTrigger = false;
        _outMechIng = false;
        animator.SetBool("outMech", _outMechIng);

        BattleUIController.Instance.daoButton.ResetDao();
    }

    public void OnTriggerEnter2D(Collider2D collider) // 铠甲怪 不可滚动
    {
        // Only characters ahead of the rolling hero matter; those behind are ignored.
        if (heroState.Equals(HeroState.Rolling))
        {
            Character character = collider.gameObject.GetComponent<Character>();
            if (character == null) 
                return;
            float dist = character.transform.position.x - transform.position.x;
            if ((dist < 0 && !Flipped) || (dist > 0 && Flipped))
            {
                return;
            }
            // Non-zombies stop the roll tween. Zombies are passed through and, if a knife is
            // equipped, take roll damage on entry.
            if (!Util.IsZombie(character))
            {
                rollTwp.enabled = false;
            }
            else
            {
                Zombie zombie = character as Zombie;
                if (GetWeaponData(weaponIndex).WeaponType == (int)WeaponType.Knife && zombie != null)
                {
                    zombie.TakeDamage(_realRollDamage);
                }
            }
        }
    }

    public void OnTriggerStay2D(Collider2D collider)// 铠甲怪 不可滚动
    {
        if (heroState.Equals(HeroState.Rolling))
        {
            Character character = collider.gameObject.GetComponent<Character>();
            if (character == null) 
                return;
            float dist = character.transform.position.x - transform.position.x;
            if ((dist < 0 && !Flipped) || (dist > 0 && Flipped))
            {
                return;
            }
            // No damage is dealt here, so a zombie is hit only on entry.
            if (!Util.IsZombie(character))
            {
                rollTwp.enabled = false;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Character character = collision.gameObject.GetComponent<Character>();
        if (character == null) 
            return;
        // Touching a non-zombie ends knockback and halts all tweens; zombies do neither.
        if (heroState.Equals(HeroState.KnockBacking) && !Util.IsZombie(character))
        {
            heroState = HeroState.Other;
        }
        if (!Util.IsZombie(character))
        {
            foreach (TweenPosition t in transform.GetComponents<TweenPosition>())
                t.enabled = false;
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        Character character = collision.gameObject.GetComponent<Character>();
        if (character == null) 
            return;
        // Applies the same rule as on entry, on every contact frame.
        if (heroState.Equals(HeroState.KnockBacking) && !Util.IsZombie(character))
        {
            heroState = HeroState.Other;
        }
        if (!Util.IsZombie(character))
        {
            foreach (TweenPosition t in transform.GetComponents<TweenPosition>())
                t.enabled = false;
        }
    }
}
