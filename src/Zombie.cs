/*
 * Runs an enemy character from spawn to death. Init loads stats from the zombie data table, scaled
 * by level settings when allowed, and attaches pooled skill prefabs with their combo chains. It
 * can also take over the boss life bar, start the appear effect and target the hero. Each
 * behaviour update waits out the appear effect, then the break stagger, then any casting skill,
 * and only then runs the attack-mode state machine. That machine makes the zombie sleep, wander,
 * chase or attack. Damage tints the sprites, wakes sleepers and builds toward a break; death
 * spawns remains and returns skills to their pools.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Zombie : Character
{
    /// <summary>
    /// When false, InitData keeps the inspector values and only re-enables the armor and resets
    /// facing.
    /// </summary>
    public bool applyData = true;

    public ZombieAttackMode attackMode;
    public float viewRange;
    public float attackRangeX;
    public float attackRangeY;
    public float attackInterval;
    public float damage;
  

    /// <summary>
    /// Chance per update that an idle Free zombie picks a new wander point.
    /// </summary>
    public float wanderingProbability = 0.01f;
    public string bullet;
    float bulletSpeed;
    float bulletMaxDistance;
    public Transform bulletTransform;

    public string remainsPrefab;

    public SpriteRenderer[] damageTintParts;
    public Character target;
    public ZombieSkill[] skills;
    public ZombieSkill castingSkill;

    public string startChasingSound;
    public string attackSound;

    public GameObject armorGameObject;
    public static string lootPrefabPath = PoolManager.GoldFilePath;

    /// <summary>
    /// Countdown to the next attack; an attack starts once it drops below zero, and it is then
    /// reset to attackInterval.
    /// </summary>
    protected float _attackTiming;
    /// <summary>
    /// Null means no wander point is chosen yet.
    /// </summary>
    protected Vector3? _wanderTarget;
    public int lifeSplit;
    //出现效果持续的时间
    protected float appeatTime;
    //僵尸技能挂载的节点
    public Transform skillRoot;
    /// <summary>
    /// Multiplier applied to every direction passed to UpdateFlipping; InitData resets it to 1.
    /// </summary>
    protected int isFaceLeft;
    public GameObject lightingCircle; //闪电轮帽
    //boss血条
    public int zombieLevel;
    public string zombieName;

    /// <summary>
    /// While true, UpdateBehaviour does nothing, so the zombie stays still during its appear
    /// effect.
    /// </summary>
    public bool _appearEffectActive = true;
    public override void Init(GameObjectPool pool)
    {
        // Clears the wander point and ends any skill still casting from a previous pooled use
        // before the data is reloaded.
        _wanderTarget = null;
        if (castingSkill != null) castingSkill.OnFinishCasting();
        InitData();

        base.Init(pool);

        if (lifeBar != null) lifeBar.HideBlood();
        //载入闪电轮帽
        if (lightingCircle != null)
            lightingCircle.transform.parent.gameObject.SetActive(true);
        // Resetting the flag lets the sleep marker be added again on this spawn.
        sleepFlag = false;
        //闪电僵尸等boss僵尸配置boss血条 // 普通关卡
        if (defenceType == 4 && BattleScene.Instance != null && BattleScene.Instance.quest.objectives is QuestObjective_Boss)
        {
            // Only defenceType 4 zombies check the boss objective.
            QuestObjective_Boss bossObj = BattleScene.Instance.quest.objectives as QuestObjective_Boss;
            // A zombieId of 0 matches any zombie. The boss bar is taken only when target minus
            // counter is below 1.5, e.g. target 3 and counter 2 gives 1.
            if (bossObj.zombieId == 0 || bossObj.zombieId == id)
            {
                if (bossObj.target - bossObj.counter < 1.5f)
                {
                    // The warning plays only on levels of type 1; other levels just get the boss
                    // bar.
                    if (BattleScene.Instance.levelData.Type == 1) //BOSS 关卡
                    {
                        BattleUIController.Instance._warning.WarningStart();
                    }
                    lifeBar = BattleUIController.Instance._bossBlood;
                    (lifeBar as BossBlood).ShowBossBlood(lifeSplit, zombieName, zombieLevel);
                    UpdateLifeBar();
                }
            }
        }

        // Zombies with ignoreUpdate skip the appear effect, so _appearEffectActive stays at its
        // current value.
        if (!ignoreUpdate)
        {
            StartCoroutine(AppearEffect(0));
        }
        // The lightning circle shows only for defenceType 4 or 8.
        if (lightingCircle != null)
            this.lightingCircle.SetActive(defenceType == 4 || defenceType == 8);
        if (target == null)
        {
            target = FindTarget();
        }
        // Only moving zombies are turned toward the target at spawn.
        if (target != null && moveSpeed > 0)
        {
            this.UpdateFlipping(transform.position - target.transform.position);
        }
    }

    #region DataInit
    public virtual void InitData()
    {
        if (applyData)
        {
            // An id with no data throws, so a bad id fails at spawn rather than later.
            ZombieData data = DataManager.Zombies.GetObject(id);

            if (data == null)
            {
                throw new UnityException("Can't find zombie data by id:" + id);
            }
            defenceType = data.DefenceType;
            float lifeScale = 1;
            float moveSpeedScale = 1;
            // All three scales stay 1 unless a battle exists and data.LevelControl is set; e.g.
            // LifeMax 100 with LifeScale 1.5 gives lifeMax 150.
            LevelDamageScale = 1;

            //根据关卡调整敌人的属性
            if (BattleScene.Instance != null && data.LevelControl)
            {
                lifeScale = BattleScene.Instance.levelData.LifeScale;
                LevelDamageScale = BattleScene.Instance.levelData.DamageScale;
                moveSpeedScale = BattleScene.Instance.levelData.SpeedScale;
            }
            lifeSplit = data.LifeSplit;
            lifeMax = data.LifeMax * lifeScale;
            damage = data.Damage * LevelDamageScale;
            moveSpeed = data.MoveSpeed * moveSpeedScale;

            this.freezeTimeScale = data.FreezeTimeScale;
            this.knockDistanceScale = data.KnockDistanceScale;


            attackRangeX = data.AttackRangeX;
            attackRangeY = data.AttackRangeY;
            viewRange = data.ViewRange;
            attackInterval = data.AttackInterval;
            // Scaling from defaultlocalScale, not the current scale, keeps repeated pooled inits
            // from compounding.
            transform.localScale = defaultlocalScale * (data.PrefabScale);

            hitSound = data.HurtSoundPath;
            attackSound = data.AttackSoundPath;

            dieSound = data.DieSoundPath;
            remainsPrefab = data.DieRemainsPrefab;
            startChasingSound = data.StartChastSoundPath;
            appeatTime = data.AppearTime;

            // Only a single gold loot unit whose value is still 0 takes its value from data.Gold,
            // with a count of 1.
            if (lootUnits != null && lootUnits.Count == 1 && lootUnits[0].lootValue == 0 && lootUnits[0].lootObj != null && lootUnits[0].lootObj.GetComponent<Loot_Gold>() != null)
            {
                lootUnits[0].lootCount = 1;
                lootUnits[0].lootValue = data.Gold;
            }
            // The armor object is looked up by path only while unassigned, then kept for later
            // spawns.
            if (armorGameObject == null && !string.IsNullOrEmpty(data.ArmorPath))
            {
                Transform t = transform.Find(data.ArmorPath);
                if (t != null)
                {
                    armorGameObject = t.gameObject;
                }
            }
            bullet = data.BulletPath;
            bulletSpeed = data.BulletSpeed;
            bulletMaxDistance = data.BulletMaxDistance;

            // Skill ids are a comma-separated list.
            if (!string.IsNullOrEmpty(data.zombieSkillId))
            {
                int[] temp = Util.GetIntArrayFromString(data.zombieSkillId, ',');
                AttachSkill(temp);
            }
            zombieLevel = data.ZombieLevel;
            zombieName = data.Name;
            breakHitTime = data.BreakHitTime;
            // Starts break build-up from zero on every spawn.
            breakLifeTemp = 0;
        }

        // Re-shows the armor that TakeDamage hides below half life.
        if (armorGameObject != null)
        {
            armorGameObject.SetActive(true);
        }
        isFaceLeft = 1;
    }
    /// <summary>
    /// 技能的出现技能
    /// </summary>
    /// <param name="zombieSkillId"></param>
    public virtual void AttachSkill(int[] zombieSkillId)
    {
        // An empty list or a missing skillRoot attaches nothing; in those cases skills is not
        // rebuilt.
        if (zombieSkillId.Length == 0)
            return;
        if (skillRoot == null)
        {
            Debug.Log("failed:skillRoot has no reference!");
            return;
        }

        foreach (int i in zombieSkillId)
        {
            ZombieSkillData skillData = DataManager.ZombieSkills.GetObject(i);

            ZombieSkill _zombSkill = AttachOneSkill(skillData);
            AttachComboSkill(_zombSkill);

        }
        // Rebuilt from every ZombieSkill under the zombie, combo skills included, so OnDead can
        // return each of them.
        skills = GetComponentsInChildren<ZombieSkill>();
    }
    //处理组合技能
    void AttachComboSkill(ZombieSkill _zombSkill)
    {
        // A fresh list on every call keeps combos from piling up across reattachment.
        _zombSkill._ComboZombieSkill = new List<ComboZombieSkill>();
        ZombieSkillData skillData = DataManager.ZombieSkills.GetObject(_zombSkill.ZombieSkillID);
        if (string.IsNullOrEmpty(skillData.ComboSkillId))
            return;

        // ComboSkillId and ComboProbability are parallel lists, with entry i of one paired with
        // entry i of the other. For example "12,13" with "30,70" pairs 12 with 30. A length
        // mismatch is only logged.
        int[] temp = Util.GetIntArrayFromString(skillData.ComboSkillId, ',');
        int[] temp_probability = Util.GetIntArrayFromString(skillData.ComboProbability, ',');
        if (temp.Length != temp_probability.Length)
        {
            Debug.LogError("combieSkill id do not match with the probability: skillId =" + skillData.Id);
        }
        for (int i = 0; i < temp.Length; i++)
        {
            ZombieSkillData _comboZombSkillData = DataManager.ZombieSkills.GetObject(temp[i]);

            // Each combo entry gets its own pooled skill instance under skillRoot.
            ZombieSkill _zombSkill_temp = AttachOneSkill(_comboZombSkillData);

            ComboZombieSkill _combZombskill = new ComboZombieSkill();
            _combZombskill._Probability = temp_probability[i];
            _combZombskill._zombieSkill = _zombSkill_temp;

            _zombSkill._ComboZombieSkill.Add(_combZombskill);

            // Combos of combos are attached recursively, each instance holding its own combo list.
            if (!string.IsNullOrEmpty(_comboZombSkillData.ComboSkillId))
            {
                AttachComboSkill(_zombSkill_temp);
            }
        }
    }

    public virtual ZombieSkill AttachOneSkill(ZombieSkillData _zsData)
    {
        // The skill is borrowed from the pool and named by its id. The same pool is handed to the
        // skill's Init.
        GameObject obj = PoolManager.Instance.BorrowResource(_zsData.PrefabPath);
        obj.name = _zsData.Id.ToString();
        skillRoot.AttachChild(obj.transform, true);

        ZombieSkill _zombSkill = obj.GetComponent<ZombieSkill>();
        // A prefab without ZombieSkill only logs, and null is returned to the caller.
        if (_zombSkill == null)
        {
            Debug.LogError("The zombieSkill prefab has no ZombieSkill script on it");
        }
        else
        {
            _zombSkill.zombie = this;
            _zombSkill.Init(PoolManager.Instance._resourcePool[_zsData.PrefabPath], _zsData.Id);
        }
        return _zombSkill;
    }
    #endregion

    #region special effect

    public override System.Collections.IEnumerator AppearEffect(float deltaX = 0)
    {
        _appearEffectActive = false;

        var dist = Camera.main.transform.position - transform.position;
        // The effect plays only within 5 units horizontally of the camera; farther zombies act at
        // once. When it plays, the effect's end callback clears the flag after appeatTime.
        if (Mathf.Abs(dist.x) <= 5.0f)
        {
            _appearEffectActive = true;
            AddExtraPrefab(PoolManager.ZombieAppearFilePath, new Vector3(0.25f, 0.6f), 0, appeatTime, null, () =>
            {

                _appearEffectActive = false;
            });
        }
        // Waits one frame; the effect itself runs through AddExtraPrefab and its callback.
        yield return null;
    }
    #endregion
    #region AI
    protected virtual Character FindTarget()
    {
        // Returns no target once the battle is complete or the hero is dying or inactive.
        if (BattleScene.Instance == null || BattleScene.Instance.isComplete)
        {
            return null;
        }
        Character hero = BattleScene.Instance.hero;
        if (hero != null && !hero.Dying &&  hero.gameObject.activeSelf)
        {
            return hero;
        }
        return null;
    }
    protected override void UpdateBehaviour()
    {
        if(_appearEffectActive)
        {
            return;
        }
        // While broken, any casting skill is ended and nothing else runs this frame.
        if (UpdateBreak())
        {
            if (castingSkill != null)
            {
                castingSkill.OnFinishCasting();
            }
            return;
        }
        // A casting skill stops move and attack animations. castingSkillTime counts down from the
        // 5 seconds set in OnCastSkill and forces the skill to finish when it runs out.
        if (castingSkill != null)
        {
            animator.SetBool("moving", false);
            animator.SetBool("attacking", false);
            castingSkillTime -= Time.deltaTime;
            if (castingSkillTime < 0)
            {
                castingSkill.OnFinishCasting();
            }
            return;
        }
        
        if (BattleScene.Instance == null || BattleScene.Instance.isComplete)
        {
            target = null;
        }

        // On losing its target, an attacking zombie falls back to Free, so it must see the new
        // target within viewRange before chasing again.
        if (target == null || target.Dying || !target.gameObject.activeSelf)
        {
            if (castingSkill != null)
            {
                castingSkill.OnFinishCasting();
            }
            if (attackMode == ZombieAttackMode.Attacking) attackMode = ZombieAttackMode.Free;
            target = FindTarget();
        }

        UpDateState();
    }
    public virtual bool UpdateBreak()
    {
        // Zombies for which IsZomibe1 is false leave Break at once, returning to Attacking and
        // losing this frame.
        if (attackMode == ZombieAttackMode.Break && !IsZomibe1())
        {
            breakTime = 0;
            attackMode = ZombieAttackMode.Attacking;
            return true;
        }
        // Other zombies play the break animation while breakTime counts down. When it ends, the
        // break effect is removed and fly3 jumps to 75% if it is earlier. A 0.7 s recovery
        // follows, then the zombie returns to Attacking. Break(3) therefore stalls a zombie about
        // 3.7 s.
        if (attackMode == ZombieAttackMode.Break && IsZomibe1())
        {
            if (breakTime >= 0)
            {
                breakTime -= Time.deltaTime;
                if (breakTime < 0)
                {
                    DestroyExtraPrefab(PoolManager.ZombieBreak3FilePath);
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.75f)
                    {
                        animator.Play("fly3", 0, 0.75f);
                    }
                    breakDownTime = 0.7f;
                }
                else
                {
                    animator.SetBool("break", true);
                    animator.SetBool("freezed", false);
                }
            }
            else if (breakDownTime >= 0)
            {
                breakDownTime -= Time.deltaTime;
            }
            else
            {
                attackMode = ZombieAttackMode.Attacking;
                BattleScene.Instance.currBreakZombie.Remove(this);
                animator.SetBool("break", false);
                animator.SetBool("freezed", false);
            }
            return true;
        }
        return false;
    }
    protected virtual void UpDateState()
    {
        // Distance to the target's collider border rather than its centre.
        Vector3 move = GetRealDistance(target);
        float length = move.magnitude;
        // Active waits until within 4 units horizontally. Guard sleeps and Free wanders while the
        // target is beyond viewRange, and Passive always sleeps. A mode that falls through
        // switches to Attacking and plays the chase sound.
        if (attackMode != ZombieAttackMode.Attacking)
        {
            if (attackMode == ZombieAttackMode.Active)
            {
                if (Mathf.Abs(move.x) > 4)
                {
                    return;
                }
            }
            else if (attackMode == ZombieAttackMode.Guard)
            {
                if (length > viewRange)
                {
                    if (!sleepFlag)
                    {
                        AddExtraPrefab(PoolManager.ZombieSleepFilePath, new Vector3(0, 0.6f), 0, -1);
                        sleepFlag = true;
                    }
                    return;
                }
            }
            else if (attackMode == ZombieAttackMode.Free)
            {
                if (length > viewRange)
                {
                    UpdateWandering();
                    return;
                }
            }
            else if(attackMode == ZombieAttackMode.Passive)
            {
                if (!sleepFlag)
                {
                    AddExtraPrefab(PoolManager.ZombieSleepFilePath, new Vector3(0, 0.6f), 0, -1);
                    sleepFlag = true;
                }
                return;
            }
            // Removes the sleep marker when a sleeping zombie wakes here.
            if (sleepFlag)
            {
                if (attackMode == ZombieAttackMode.Passive || attackMode == ZombieAttackMode.Guard)
                {
                    DestroyExtraPrefab(PoolManager.ZombieSleepFilePath);
                    sleepFlag = false;
                }
            }
            attackMode = ZombieAttackMode.Attacking;
            AudioManager.PlaySound(startChasingSound, 0.1f);
        }
        else
        {
            CheckAttackRange(move);
        }
    }
    public override void UpdateFlipping(Vector3 moveDir)
    {
        moveDir *= isFaceLeft;
        base.UpdateFlipping(moveDir);
    }
    public virtual void CheckAttackRange(Vector3 move)
    {
        // -move points from the target to the zombie, the same direction Init passes when facing
        // the target.
        if (moveSpeed >= 0)
            this.UpdateFlipping(-move);
        // The timer runs every frame, even out of range, so a zombie reaching range after the
        // interval attacks at once.
        _attackTiming -= Time.deltaTime;
        if (Mathf.Abs(move.x) <= attackRangeX && Mathf.Abs(move.y) <= attackRangeY)
        {
            if (_attackTiming < 0)
            {
                _attackTiming = attackInterval;
                animator.SetBool("attacking", true);
                if (IsZomibe1())
                    animator.SetTrigger("attack");



                animator.SetBool("moving", false);
            }
            else
            {
                animator.SetBool("attacking", false);
                animator.SetBool("moving", false);
            }
        }
        else
        {
            // Out of range, the zombie walks straight at the target; with zero actual speed it
            // just idles.
            if (ActualMoveSpeed > 0)
            {
                transform.position += move.normalized * ActualMoveSpeed * Time.deltaTime;
                animator.SetBool("attacking", false);
                animator.SetBool("moving", true);
            }
            else
            {
                animator.SetBool("attacking", false);
                animator.SetBool("moving", false);
            }
        }
    }
    public void UpdateWandering()
    {
        if (ActualMoveSpeed <= 0)
        {
            return;
        }

        if (_wanderTarget == null)
        {
            // With the default 0.01, a new point is picked on about one update in 100.
            if (UnityEngine.Random.value < wanderingProbability)
            {
                // Picks a point within one unit in the xy plane. It is dropped if it lies outside
                // the target's moveRange.
                Vector3 v = UnityEngine.Random.insideUnitSphere;
                v.z = 0;
                _wanderTarget = transform.position + v;
                if (target != null && !target.moveRange.Contains(_wanderTarget.Value))
                {
                    _wanderTarget = null;
                    return;
                }
                UpdateFlipping(-v);
            }
            else
            {
                return;
            }

        }

        Vector3 dir = _wanderTarget.Value - transform.position;
        dir.z = 0;
        // Arrival is within about 0.32 units (squared distance 0.1), which clears the point for a
        // new pick.
        if (dir.sqrMagnitude < 0.1f)
        {
            _wanderTarget = null;
            animator.SetBool("moving", false);
        }
        else
        {
            transform.position += dir.normalized * ActualMoveSpeed * Time.deltaTime;
            animator.SetBool("moving", true);

        }
    }
    public virtual void Attack(Character target)
    {
        if (Dying)
        {
            return;
        }
        if (target == null)
        {
            return;
        }

        AudioManager.PlaySound(attackSound, 0.1f);

      
        // Without a bullet path the damage is dealt instantly.
        if (string.IsNullOrEmpty(bullet))
        {
            target.TakeDamage(this.damage);
        }
        else
        {
            var bulletObj = PoolManager.Instance.BorrowResource(bullet);
            BattleScene.Instance.enemiesRoot.AttachChild(bulletObj.transform, false);
            ZombieBullet bulletComp = bulletObj.GetComponent<ZombieBullet>();
            bulletObj.transform.position = this.bulletTransform.position;
            // Bullet size follows the zombie's size relative to its default; a zombie at 1.5 times
            // default gives a bullet 1.5 times its own default.
            bulletObj.transform.localScale = bulletComp.defaultlocalScale * this.transform.localScale.x / this.defaultlocalScale.x;
            bulletComp.damage = this.damage;
            bulletComp.maxDistance = attackRangeX;
            // Speed points right when flipped and left otherwise.
            bulletComp.moveSpeed = new Vector2(bulletSpeed * (Flipped ? 1 : -1), 0);
            bulletComp.maxDistance = bulletMaxDistance;
            bulletComp.target = target.transform;
            bulletComp._weapon = null;  // is set out side.
            // Init runs after target and speed are set, because ZombieBullet.Init can re-aim from
            // them.
            bulletComp.Init(PoolManager.Instance._resourcePool[bullet]);

            bulletComp.SetFlipped(Flipped);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Touching a Fence character makes it the new target. The current target and other zombies
        // are ignored.
        if (target != null && collision.gameObject == target.gameObject)
        {
            return;
        }
        //Check fence, especially for ZombieBoss
        if (collision.gameObject.GetComponent<Zombie>() != null)
        {
            return;
        }
        Character character = collision.gameObject.GetComponent<Character>();
        if (character != null && character.CompareTag("Fence"))
        {
            target = character;
        }
    }
    #endregion

    IEnumerator TintParts(SpriteRenderer[] parts, Color c, float duration)
    {
        var t = 0f;
        while (t < duration)
        {
            t += Time.deltaTime;
            foreach (var part in damageTintParts)
            {
                // t/duration rises to 1, so the colour reaches c by the end; every part is then
                // reset to white, not to its earlier colour.
                part.color = Color.Lerp(part.color, c, t / duration);
            }
            yield return new WaitForFixedUpdate();
        }
        foreach (var part in damageTintParts)
        {
            part.color = Color.white;
        }
    }
    protected IEnumerator TintBody(Color c, float duration)
    {
        var t = 0f;
        // Tints every SpriteRenderer under bodyRoot instead of the listed parts.
        SpriteRenderer[] parts = bodyRoot.transform.GetComponentsInChildren<SpriteRenderer>();
        while (t < duration)
        {
            t += Time.deltaTime;
            foreach (var part in parts)
            {
                part.color = Color.Lerp(part.color, c, t / duration);
            }
            yield return new WaitForFixedUpdate();
        }
        foreach (var part in parts)
        {
            part.color = Color.white;
        }
    }
    /// <summary>
    /// With a bodyRoot, damage tints the whole body; without one, only damageTintParts.
    /// </summary>
    bool isBodyRed = true;
    public override bool TakeDamage(float damage, int attackType =0)
    {
        // Reactions run only when the base accepts the damage.
        if (base.TakeDamage(damage, attackType))
        {
            if (bodyRoot == null || !isBodyRed){
                StartCoroutine(TintParts(damageTintParts, Color.red, 0.2f));
            }else { 
                StartCoroutine(TintBody(Color.red, 0.2f));
            }
            // Armor is hidden below half life, e.g. at 40 of 100.
            if (armorGameObject != null && life / lifeMax < 0.5f)
            {
                armorGameObject.SetActive(false);
            }
            // Unless broken, any accepted hit wakes a sleeping Guard or Passive zombie, forces
            // Attacking and re-picks the target.
            if (attackMode != ZombieAttackMode.Break)
            {
                if (sleepFlag)
                {
                    if (attackMode == ZombieAttackMode.Passive || attackMode == ZombieAttackMode.Guard)
                    {
                        DestroyExtraPrefab(PoolManager.ZombieSleepFilePath);
                        sleepFlag = false;
                    }
                }
                if (attackMode != ZombieAttackMode.Attacking) attackMode = ZombieAttackMode.Attacking;
                target = FindTarget();
            }


            return true;
        }
        return false;
    }

    /// <summary>
    /// breakLifeTemp accumulates hit values toward breakHitTime, which comes from data.
    /// </summary>
    int breakLifeTemp = 0;
    int breakHitTime = 0;
    public float breakTime;
    public float breakDownTime;
    public void AddDaoBreakTime(int t)
    {
        if (!IsZomibe1())
        {
            return;
        }
        // A breakHitTime of zero or less turns break build-up off.
        if (breakHitTime <= 0)
        {
            return;
        }
        if (!attackMode.Equals(ZombieAttackMode.Break))
        {
            // With breakHitTime 9, build-up reaching 3 and then 6 shows the two warning effects,
            // and 9 breaks for 3 s. The warnings need exact equality, so a step of 2 (2, 4, 6)
            // skips the first.
            breakLifeTemp += t;
            if (breakLifeTemp >= breakHitTime)
            {
                breakLifeTemp = 0;
                Break(3f);
            }
            else if (breakLifeTemp == breakHitTime / 3)
            {
                AddExtraPrefab(PoolManager.ZombieBreak1FilePath, Vector3.zero, 0, 1);
            }
            else if (breakLifeTemp == breakHitTime * 2 / 3)
            {
                AddExtraPrefab(PoolManager.ZombieBreak2FilePath, Vector3.zero, 0, 1);
            }
        }
    }

    public void Break(float duration)
    {
        if (Dying)
        {
            return;
        }
        if (!IsZomibe1())
        {
            return;
        }
        if (duration <= 0)
        {
            return;
        }
        // breakTime and the UI break cooldown are only raised, never cut; e.g. a 2 s break during
        // a 3 s one keeps 3 s.
        if (breakTime < duration)
        {
            breakTime = duration;
        }
        if (BattleUIController.Instance.breakCooldown < duration)
        {
            BattleUIController.Instance.breakCooldown = duration;
        }
        attackMode = ZombieAttackMode.Break;//退化成步法状态
        AudioManager.PlaySound(AudioManager.BreakSound, 0.1f);
        AddExtraPrefab(PoolManager.Hit_fly_effectFilePath, new Vector3(0, 0.6f), 0, 1);
        AddExtraPrefab(PoolManager.ZombieBreak3FilePath, Vector3.zero, 0, 1);
        BattleScene.Instance.currBreakZombie.Add(this);
    }
    public override void Knockback(float dist)
    {
        // Broken zombies ignore knockback and freezing.
        if (attackMode == ZombieAttackMode.Break)
        {
            return;
        }
        base.Knockback(dist);
    }
    public override bool Freeze(float duration)
    {
        if (attackMode == ZombieAttackMode.Break)
        {
            return false;
        }
        return base.Freeze(duration);
    }
    public override void Freezing(bool state)
    {
        int id = Util.GetOriginalID(this.id);
        // For these original ids, freezing only sets the animator's freezed flag instead of the
        // base behaviour.
        if (id == 1 || id == 5 || id == 28)
        {
            if (state)
            {
                animator.SetBool("freezed", true);
            }
            else
            {
                animator.SetBool("freezed", false);
            }
        }
        else
        {
            base.Freezing(state);
        }
    }
    public bool IsZomibe1()
    {
        int id = Util.GetOriginalID(this.id);
        // False only for these three original ids; those zombies cannot be broken and exit Break
        // at once.
        switch (id)
        {
            case 16:
            case 21:
            case 36:
                {
                    return false;
                }
            default:
                {
                    return true;
                }
        }
    }
    public override void Die()
    {
        // Taken off the battle's break list before base.Die while still broken.
        if (attackMode.Equals(ZombieAttackMode.Break))
        {
            BattleScene.Instance.currBreakZombie.Remove(this);
        }
        base.Die();
        // A boss bar stays visible; ordinary bars are hidden.
        if (lifeBar != null && !(lifeBar is BossBlood))
        {
            lifeBar.HideBlood();
        }
        RemainsPrefab();

        // Hides the lightning circle's parent, which Init shows again on the next spawn.
        if (lightingCircle != null)
            lightingCircle.transform.parent.gameObject.SetActive(false);
    }

    public override void OnDead()
    {
        // Returns every attached skill, combo skills included, to its pool.
        for (int i = 0; i < skills.Length; i++)
            skills[i].Return();

        if (hitEffectPos != null) 
            hitEffectPos.DestroyAllChild();
        base.OnDead();
    }

    public virtual GameObject RemainsPrefab()
    {
        if (!string.IsNullOrEmpty(remainsPrefab))
        {
            GameObject goPrefab = PoolManager.Instance.BorrowResource(remainsPrefab);
            if (goPrefab == null) return null;

            goPrefab.transform.position = transform.position;
            goPrefab.transform.rotation = transform.rotation;

            goPrefab.transform.parent = BattleScene.Instance.enemiesRoot;
            // Shows one randomly chosen child of the remains.
            goPrefab.transform.SetChildActive(UnityEngine.Random.Range(0, goPrefab.transform.childCount));

            ZombieBlood blood = goPrefab.GetComponent<ZombieBlood>();
            // Remains with ZombieBlood get their pool and scale from their default; others scale
            // from one, both matching the zombie's relative size.
            if (blood != null)
            {
                blood.Init(PoolManager.Instance._resourcePool[remainsPrefab]);
                blood.transform.localScale = blood.defaultlocalScale * this.transform.localScale.x / this.defaultlocalScale.x;
            }
            else
            {
                goPrefab.transform.localScale = Vector3.one * this.transform.localScale.x / this.defaultlocalScale.x;
            }

            return goPrefab;
        }
        return null;
    }
    public override void OnAttack()
    {
        if (target == null)return;
        Vector3 move = GetRealDistance(target);

        // Range is checked again at hit time; zombies with a bullet fire even out of range.
        if (Mathf.Abs(move.x) <= attackRangeX && Mathf.Abs(move.y) <= attackRangeY)
        {
            Attack(target);//攻击玩家
        }
        else if (!string.IsNullOrEmpty(bullet))
        {
            Attack(target);
        }
    }
    public virtual void OnCastSkill(ZombieSkill skill)
    {
        castingSkill = skill;
        // Caps the cast at 5 seconds, after which UpdateBehaviour ends it.
        castingSkillTime = 5;
    }
    public virtual void OnFinishSkill()
    {
        castingSkill = null;
    }
    float castingSkillTime = 5;
    public void HeadBoom()
    {
        AddExtraPrefab(PoolManager.HeadBoomFilePath,new Vector3(0, 1), 0, -1);
        // The zombie dies 0.1 s after the head effect appears.
        StartCoroutine(HeadBoomDie(0.1f));
    }
    IEnumerator HeadBoomDie(float duration)
    {
        yield return new WaitForSeconds(duration);
        Die();
    }
    //返回僵尸与玩家的实际距离
    public Vector3 GetRealDistance(Character _target)
    {
        // Without a target, 100 units on x makes every range check fail.
        if (this.target == null)
        {
            return new Vector3(100, 0, 0);
        }
        Vector3 move = _target.transform.position - transform.position;
        // Each axis becomes the gap to the target's collider border, keeping its sign; e.g. dx 3
        // with border 1 gives 2.
        move.x = (move.x > 0 ? 1 : -1) * Mathf.Abs(_target.colliderBorder.x - Mathf.Abs(move.x));
        move.y = (move.y > 0 ? 1 : -1) * Mathf.Abs((_target.colliderBorder.y - Mathf.Abs(move.y)));
        move.z = 0;
        return move;
    }

    public override void SetUnStatic()
    {
        base.SetUnStatic();
        // Clears any remaining break time.
        breakTime = 0;
    }

    public override void ShowDamage(float damage, int attackType)
    {
        switch (attackType)
        {
            // These attack types show damage through DamageText, marked while the zombie is
            // broken.
            case 2:
            case 3:
            case 5:
            case 6:
            case 7:
                DamageText.Show((int)damage, transform.position + new Vector3(0, 1, 0), attackMode == ZombieAttackMode.Break);
                break;
            default:
                base.ShowDamage(damage,attackType);
                break;
        }
    }

    protected bool sleepFlag = false;
    /// <summary>
    /// Also read by Weapon_Hero when a zombie holds the weapon.
    /// </summary>
    public float LevelDamageScale = 1;
}
