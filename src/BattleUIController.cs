/*
 * Drives the battle HUD each frame. Update reads SimInput axes and turns them into hero or mech
 * actions, with per-action timers counting down by Time.deltaTime. No input is handled while the
 * scene is complete, a break is running, the player has no control, or the controlled body is
 * inactive, dying or frozen. A break attack opens when breakCooldown is above 0; Update then
 * tracks the nearest break zombie, and StartBreak spends the window. RefreshAmmotext and
 * ChangeWeaponAmmo call each other through a delayed callback to handle reloads. The class also
 * offers a static Instance, damage flashes, pausing and swapping between the hero and mech button
 * sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleUIController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the latest instance, and null until an Awake has run.
    /// </summary>
    private static BattleUIController _instance;
    public static BattleUIController Instance
    {
        get
        {
            return _instance;
        }
    }

    public Camera uiCamera;
    public LifeBar lifeBar;
    public Transform avatar;
    public BossBlood _bossBlood;
    public SwitchButton _switchButton;
    public GameObject buy_Ammo;// 购买子弹对话框
    public BattleGo battleGo;
    public Combo combo;
    public UILabel AmmoText;
    public UILabel mainBatteryCount;

    public BuyItem Medical_BuyItem;    
    public BuyItem Grenades_BuyItem;
    public Warning _warning;
    public GameObject _damageEffect;
    /// <summary>
    /// Read once from Screen in Awake, so later resolution changes aren't picked up when blood
    /// splats are scattered.
    /// </summary>
    private float _uiCanvasWidth;//UI界面大小，用于计算叠加的血红色特效位置
    private float _uiCanvasHeight;//UI界面大小，用于计算叠加的血红色特效位置
    public PriceIcon priceIcon;

    public UILabel fighting;

    public RollButton rollButton;

    public RollButton mainBatteryButton;

    public GameObject addBloodTip;

    public DaoButton daoButton;

    public RollButton breakButton;

    public MechControl mechControl;

    public GameObject joyStick;
    public GameObject heroUI;
    public GameObject mechUI;
    public GameObject otherUI;



    /// <summary>
    /// Each cooldown pair works the same way: the field without an underscore is the reset value,
    /// the underscored one counts down in Update, and the action may fire once it is at or below 0.
    /// </summary>
    private float buy_AmmoCooldown = 0.5f;
    private float _buy_AmmoCooldown;

    private float grenadesCooldown = 0.5f;
    private float _grenadesCooldown = 0;

    private float medicalCooldown = 0.5f;
    private float _medicalCooldown = 0;

    /// <summary>
    /// Reset to weaponCooldown after a gun shot and to 0.2 after a blade strike.
    /// </summary>
    public float _weaponCooldown = 0;
    public float weaponCooldown;

    /// <summary>
    /// Used only by the mech branch, where any nonzero Fire shoots.
    /// </summary>
    public float fireGun1Cooldown = 0.1f; //射击CD
    private float _fireGun1Cooldown = 0;

    /// <summary>
    /// Seconds left in the break-attack window. Update counts it down and forces it to 0 when no
    /// break zombies remain; StartBreak spends it.
    /// </summary>
    public float breakCooldown = 0;

    public GameObject breakAttackTween1;
    public GameObject breakAttackTween2;

    // 暂停面板
    public BattlePausePanelController pausePanel;

    void Awake()
    {
        _instance = this;
        _damageEffect.SetActive(false);

        _uiCanvasWidth = Screen.width;
        _uiCanvasHeight = Screen.height;
    }

    /// <summary>
    /// Guide runs on levels -1, 0 and 1 hide controls in steps. Level 1 hides only Medical, and
    /// only until guide zone 21 is finished.
    /// </summary>
    void Start()
    {
        buy_Ammo.SetActive(false);

        if (GameRunningData.Instance.LevelId == -1 && GameRunningData.Instance.isGuide)
        {
            joyStick.SetActive(false);
            heroUI.transform.SetChildActive("");
        }
        else if (GameRunningData.Instance.LevelId == 0 && GameRunningData.Instance.isGuide)
        {
            heroUI.transform.FindChild("Medical").gameObject.SetActive(false);
            heroUI.transform.FindChild("Grenades").gameObject.SetActive(false);
            heroUI.transform.FindChild("BreakButton").gameObject.SetActive(false);
            heroUI.transform.FindChild("AttackButton1").gameObject.SetActive(false);
            heroUI.transform.FindChild("SwitchButton").gameObject.SetActive(false);
        }
        else if (GameRunningData.Instance.LevelId == 1 && GameRunningData.Instance.isGuide)
        {
            if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(21))
            {
                heroUI.transform.FindChild("Medical").gameObject.SetActive(false);
            }
        }

        // The mech control stays hidden while CurrLevel is 0 or below and guide zone 28 isn't
        // finished.
        if (GameRunningData.Instance.CurrLevel <= 0 && !GameRunningData.Instance.FinishedGuideZoneID.Contains(28))
        {
            mechControl.gameObject.SetActive(false);
        }
        else
        {
            // Passing CurrLevel 4 sets the saved ShowMech flag once. From then on the mech is
            // initialised, unless mechData is null.
            if (GameRunningData.Instance.CurrLevel > 4 && GameRunningData.LoadData("ShowMech", false) == false)
            {
                GameRunningData.SaveData("ShowMech", true);
            }

            if (!GameRunningData.LoadData("ShowMech", false) || mechControl.mechData == null)
            {//机甲锁了
                mechControl.LockMech();
            }
            else
            {
                mechControl.Init();
            }
        }
        // Each battle starts with the hero buttons shown.
        ChangeUI(true);

        breakAttackTween1.SetActive(false);
        breakAttackTween2.SetActive(false);
    }
    public Zombie currNearBreakZombie;
    /// <summary>
    /// Picks the living break zombie with the smallest horizontal distance to the hero, up to 10
    /// units; height is ignored. A later zombie at an equal distance replaces an earlier one. E.g.
    /// at x-distances 12, 4 and 6 it returns the one at 4; with none within 10 it returns null.
    /// </summary>
    public Zombie GetNearBreakZombie()
    {
        float nearDis = 10f;
        Zombie nearZombie = null;
        foreach (Zombie zombie in BattleScene.Instance.currBreakZombie)
        {
            if (zombie != null && !zombie.Dying)
            {
                Vector3 dv = zombie.transform.position - BattleScene.Instance.hero.transform.position;
                if (Mathf.Abs(dv.x) <= nearDis)
                {
                    nearZombie = zombie;
                    nearDis = Mathf.Abs(dv.x);
                }
            }
        }

        return nearZombie;
    }

    void Update()
    {
        if (BattleScene.Instance.isComplete)
            return;

        if (BattleScene.Instance.isBreaking)
        {//破坏场景中
            return;
        }

        if (!BattleScene.Instance.heroControl)
        {
            return;
        }
        
        // Only Hero and Mech bodies are handled; any other type does nothing but reset Roll.
        if(BattleScene.Instance.hero is Hero)
	    {
	         Hero _hero = BattleScene.Instance.hero as Hero;
            if (!_hero.gameObject.activeSelf || _hero.Dying || _hero.Freezed)
                return;


            if (_hero.outMechIng)
            {//下机甲中不允许操作
                return;
            }

            //破坏计时
            if(breakCooldown >= 0)
            {
                // The break window only ticks down once guide zone 84 is finished or CurrLevel is
                // 0 or above.
                if (GameRunningData.Instance.FinishedGuideZoneID.Contains(84) || GameRunningData.Instance.CurrLevel >= 0)
                {//第29步之后
                    breakCooldown -= Time.deltaTime;
                    // With no break zombies left the window closes at once.
                    if (BattleScene.Instance.currBreakZombie.Count == 0)
                    {
                        breakCooldown = 0;
                    }

                    // Tween 1 marks an open window, and tween 2 marks that breakButton is also
                    // ready.
                    if (breakCooldown <= 0f)
                    {
                        breakAttackTween1.SetActive(false);
                        breakAttackTween2.SetActive(false);
                    }
                    else
                    {
                        breakAttackTween1.SetActive(true);

                        // During the guide (negative CurrLevel), zone 85 runs first. Tween 2 and
                        // zone 86 wait until zones 85 and 79 are both done.
                        if (GameRunningData.Instance.CurrLevel < 0)
                        {
                            if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(85))
                            {//向下劈砍出现时候引导一次
                                GuideUIControler.m_pIns.StartGuideZoneByID(85);
                            }
                            else if (GameRunningData.Instance.FinishedGuideZoneID.Contains(85)
                                && GameRunningData.Instance.FinishedGuideZoneID.Contains(79))
                            {


                                breakAttackTween2.SetActive(breakButton.IsCanRoll());
                                if (breakButton.IsCanRoll() && !GameRunningData.Instance.FinishedGuideZoneID.Contains(86))
                                {//向下劈砍可以使用时候引导一次
                                    GuideUIControler.m_pIns.StartGuideZoneByID(86);
                                }
                            }
                        }
                        else
                        {
                            breakAttackTween2.SetActive(breakButton.IsCanRoll());

                        }
                    }
                }
            }

            Vector3 axis = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));//移动方向
            bool isMoving = axis.sqrMagnitude > 0;//是否在移动

            if (_hero.heroState.Equals(HeroState.KnockBacking))
                //被击飞中
                return;

            // Rolls need a ready button and a nonzero Roll axis. Roll is cleared at the end of
            // Update, so one press rolls at most once.
            if (rollButton.IsCanRoll() && SimInput.GetAxis("Roll") != 0)
            {//滚动
                _hero.OnRoll(axis);
            }

            if (_hero.heroState.Equals(HeroState.Rolling))
                //滚动中不允许射击
                return;

            // get fire input
            float firing = SimInput.GetAxis("Fire");
            // 武器攻击间隔
            WeaponData curWeaponData = _hero.GetWeaponData(_hero.weaponIndex);
            // For guns a negative Fire value shoots and a positive one switches to the blade.
            // Other types are blades, where the signs swap.
            if (curWeaponData.WeaponType == (int)WeaponType.Gun)
            {//普通模式，1、2、3

                // During a break window, holding a negative Fire locks onto the nearest break
                // zombie. It picks a new one when the target died or left Break mode. Releasing
                // Fire drops the target. The hero faces the target.
                if (breakCooldown > 0)
                {
                    if (firing < 0f)
                    {//开火键按住，自动追踪
                        if (currNearBreakZombie == null || currNearBreakZombie.Dying || !currNearBreakZombie.attackMode.Equals(ZombieAttackMode.Break))
                        {
                            currNearBreakZombie = GetNearBreakZombie();
                        }
                    }
                    else
                    {
                        currNearBreakZombie = null;
                    }

                    if (currNearBreakZombie != null)
                    {
                        _hero.UpdateFlipping(currNearBreakZombie.transform.position - _hero.transform.position);
                    }
                }
                else if (currNearBreakZombie != null)
                {
                    //超时取消跟踪
                    currNearBreakZombie = null;
                }

                // Moving without firing turns the hero. Moving while firing keeps the facing and
                // sets reversed when Flipped equals the test axis.x > 0.
                if (isMoving)
                { //移动设置
                    if (firing == 0)
                    {//不開槍攻擊時才改變方向
                        _hero.UpdateFlipping(axis);
                        _hero.OnReversed(false);
                    }
                    else
                    {//移動設定倒退
                        _hero.OnReversed(_hero.Flipped.Equals((axis.x > 0)));
                    }
                }

                // special weapon
                if (firing > 0)
                {
                    // A positive Fire on a gun switches to the blade and resets the blade button.
                    _hero.ChangeToDao(true);
                    daoButton.ResetDao();
                }

                // The timer keeps falling below zero while no shot is fired. It is reset only when
                // OnFire reports a shot, and no shot is tried during a reload.
                _weaponCooldown -= Time.deltaTime;
                // can attack
                if (_weaponCooldown <= 0)
                {
                    // Cleared on every ready frame and presumably set again by OnFire.
                    _hero._shooting = false;
                    if (firing < 0 && !_hero.changeWeaponAmmo && _hero.OnFire())
                    {
                        _weaponCooldown = weaponCooldown;
                    }
                }
            }
            else
            {
                //太刀
                if (isMoving && firing == 0
                        && daoButton.styles == 0)
                {//不開槍攻擊時才改變方向
                    _hero.UpdateFlipping(axis);
                    _hero.OnReversed(false);
                }

                // A negative Fire while holding the blade switches back to the gun.
                if (firing < 0)
                {
                    _hero.ChangeToDao(false);
                    daoButton.ResetDao();
                }

                _weaponCooldown -= Time.deltaTime;
                // Blade strikes need a positive Fire and daoButton.styles of 0. A successful
                // strike locks further strikes for 0.2 s.
                if (_weaponCooldown <= 0 && firing > 0
                    && daoButton.styles == 0)
                {//要按住开枪切按住开枪按钮才能攻击
                    // can attack
                    if (_hero.OnFire())
                    {
                        _weaponCooldown = 0.2f;
                    }
                }

                // The hero counts as shooting whenever the blade button has a style active.
                _hero._shooting = daoButton.styles != 0;
            }


            _buy_AmmoCooldown -= Time.deltaTime;
            // buy ammo
            float axis_buy_ammo = SimInput.GetAxis("Buy Ammo");
            // Levels above 0 open the buy dialog for the weapon in hand. On other levels every
            // weapon with a nonzero id gets one magazine's capacity added for free.
            if (_buy_AmmoCooldown <= 0 && axis_buy_ammo != 0)
            {
                _buy_AmmoCooldown = buy_AmmoCooldown;

                if (GameRunningData.Instance.LevelId > 0)
                {
                    DialogUIControl.Instance.ShowBuyAmmo(_hero.GetWeaponData(_hero.weaponIndex));
                }
                else
                {
                    //新手打点免费换枪
                    foreach (BattleWeapon bw in _hero.weapons)
                    {
                        if (bw == null || bw.WeaponId == 0)
                        {
                            continue;
                        }
                        WeaponData weaponSetting = DataManager.Weapons.GetObject(bw.WeaponId);
                        bw.Ammo += weaponSetting.AmmoCapacity;
                    }
                }
                // The axis is cleared so one press triggers only once.
                SimInput.SetAxis("Buy Ammo", 0);
                RefreshAmmotext();
            }

            // shortcut
            float axis_change_weapon = SimInput.GetAxis("Change Weapon");
            // The axis value is the slot index to select, and 0 means no request.
            if (axis_change_weapon != 0 && _hero.weaponIndex != (int)axis_change_weapon)
            {
                // The cooldown is zeroed so the new weapon can fire straight away.
                _weaponCooldown = 0;
                daoButton.ResetDao();

                _hero.weaponIndex = (int)axis_change_weapon;
                // update effect
                WeaponData weaponSetting = _hero.GetWeaponData(_hero.weaponIndex);
                _hero.UpdateWeapon(null, true);

                int AmmoCapacity = weaponSetting.AmmoCapacity;
                int AmmoOwned = _hero.weapons[_hero.weaponIndex].Ammo;
                // The buy prompt shows only for a weapon with finite ammo (capacity above 0) and
                // an empty magazine.
                ShowBuyAmmo((AmmoCapacity > 0) && (AmmoOwned == 0));
            }

            _grenadesCooldown -= Time.deltaTime;
            float axis_grenades = SimInput.GetAxis("Grenades");
            if (_grenadesCooldown <= 0 && axis_grenades != 0)
            {
                AudioManager.PlaySound(AudioManager.WeaponSwitchFilePath, 0.1f);
                _grenadesCooldown = grenadesCooldown;

                // The count is decremented before the check. Going below 0 restores 0 and shows a
                // gift offer instead of throwing, with no offer on levels 0 and below.
                GameRunningData.Instance.GrenadesCount--;
                if (GameRunningData.Instance.GrenadesCount < 0)
                {
                    GameRunningData.Instance.GrenadesCount = 0;

                    if (GameRunningData.Instance.LevelId <= 0)
                    {//新手关不提示
                    }
                    else
                    {//显示礼包推荐
                        if (GameRunningData.Instance.LuckyGiftIsBuy)
                        {
                            GiftUIControl.Instance.ShowDAOJV(null);
                        }
                        else
                        {
                            GiftUIControl.Instance.ShowXINSHOU(null);
                        }
                    }
                }
                else
                {
                    ItemData itemData = DataManager.ItemDatas.GetObject(2);
                    // The throw uses item 2's Parameter as an int and its RangeX and RangeY as the
                    // area.
                    Grenades.Show(
                        _hero.Flipped,
                        _hero.transform.position,
                        (int)itemData.Parameter,
                        new Vector2(itemData.RangeX, itemData.RangeY)
                        );
                }
                Grenades_BuyItem.RefreshUI();
            }

            _medicalCooldown -= Time.deltaTime;
            float axis_medical = SimInput.GetAxis("Medical");
            if (_medicalCooldown <= 0 && axis_medical != 0)
            {
                _medicalCooldown = medicalCooldown;
                // The medical count is only spent on levels above 0, so there it heals without
                // cost while the count isn't negative.
                if (GameRunningData.Instance.LevelId > 0)
                {
                    GameRunningData.Instance.MedicalCount--;
                }
                if (GameRunningData.Instance.MedicalCount < 0)
                {
                    GameRunningData.Instance.MedicalCount = 0;
                    if (GameRunningData.Instance.LuckyGiftIsBuy)
                    {
                        GiftUIControl.Instance.ShowDAOJV(null);
                    }
                    else
                    {
                        GiftUIControl.Instance.ShowXINSHOU(null);
                    }
                }
                else
                {
                    ItemData itemData = DataManager.ItemDatas.GetObject(1);
                    float v = itemData.Parameter;
                    // Heals by item 1's Parameter, passed to HealByScale.
                    _hero.HealByScale(v);
                }
                Medical_BuyItem.RefreshUI();
            }
        }
	    else if(BattleScene.Instance.hero is Mech)
	    {
            // The mech branch skips the roll, breaking and item handling, and uses the Roll axis
            // for the main battery.
            Mech _mech = BattleScene.Instance.hero as Mech;
            if (!_mech.gameObject.activeSelf || _mech.Dying || _mech.Freezed)
                return;

            Vector3 axis = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));//移动方向
            bool isMoving = axis.sqrMagnitude > 0;//是否在移动
            // get fire input
            float firing = SimInput.GetAxis("Fire");
            if (isMoving)
            {
                if (firing == 0)
                {//不開槍攻擊時才改變方向
                    _mech.UpdateFlipping(axis);
                    _mech.OnReversed(false);
                }
                else
                {//移動設定倒退
                    _mech.OnReversed(_mech.Flipped.Equals(axis.x > 0));
                }
            }

            _fireGun1Cooldown -= Time.deltaTime;
            if (_fireGun1Cooldown <= 0)
            {
                _mech.shooting = false;
                if (firing != 0)
                {
                    _mech.OnAttack();
                    _fireGun1Cooldown = fireGun1Cooldown;
                }
            }

            float axis_roll = SimInput.GetAxis("Roll");
            // The main battery fires when its button is ready, and the button then waits for the
            // mech's mainBatteryCooldown.
            if (mainBatteryButton.IsCanRoll() && axis_roll != 0)
            {
                _mech.MainBatteryFire();
                mainBatteryButton.StartRoll(_mech.mainBatteryCooldown);
            }
            // Overwrites the value cleared above, so shooting reflects whether Fire is held this
            // frame.
            _mech.shooting = firing != 0;
        }


        // force reset axis
        SimInput.SetAxis("Roll", 0);
    }

    
    /// <summary>
    /// Uses the same guards as Update. It acts only for a Hero, with an open window and a ready
    /// breakButton, and returns if no break zombie is within 10 units.
    /// </summary>
    public void StartBreak()
    {
        if (BattleScene.Instance.isComplete)
            return;

        if (BattleScene.Instance.isBreaking)
        {//破坏场景中
            return;
        }

        if (!BattleScene.Instance.heroControl)
        {
            return;
        }

        if (BattleScene.Instance.hero is Hero)
        {
            Hero _hero = BattleScene.Instance.hero as Hero;
            if (!_hero.gameObject.activeSelf || _hero.Dying || _hero.Freezed)
                return;

            if (_hero.outMechIng)
            {//下机甲中不允许操作
                return;
            }

            if (breakCooldown > 0)
            {
                if (!breakButton.IsCanRoll())
                {
                    return;
                }

                if (currNearBreakZombie == null || currNearBreakZombie.Dying || !currNearBreakZombie.attackMode.Equals(ZombieAttackMode.Break))
                {
                    currNearBreakZombie = GetNearBreakZombie();
                    if (currNearBreakZombie == null)
                    {
                        return;
                    }
                }
                // A used break locks the button for 15 s, closes the window and hides both tweens
                // before the scene's 2.5 s break starts.
                breakButton.StartRoll(15f);

                _hero.ChangeToDao(false);

                _hero.UpdateFlipping(currNearBreakZombie.transform.position - _hero.transform.position);

                daoButton.ResetDao();

                breakCooldown = 0;
                breakAttackTween1.SetActive(false);
                breakAttackTween2.SetActive(false);

                BattleScene.Instance.Breaked(2.5f);
            }
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// A negative capacity means a blade and hides the text. Capacity 0 shows the fixed unlimited
    /// text. Otherwise the text shows loaded over reserve, with reserve = capacity × (boxes − 1).
    /// E.g. capacity 30, 3 boxes and 12 loaded shows "12/60".
    /// </summary>
    public void RefreshAmmotext()
    {
        Hero _hero = BattleScene.Instance.GetHero();
        int AmmoCapacity = _hero.GetWeaponData(_hero.weaponIndex).AmmoCapacity;
        if (AmmoCapacity < 0)
        {//太刀
            AmmoText.gameObject.SetActive(false);
        }
        else if (AmmoCapacity == 0)
        {//武器无限子弹
            AmmoText.gameObject.SetActive(true);
            AmmoText.text = "无限  ";
        }
        else
        {
            AmmoText.gameObject.SetActive(true);
            int AmmoOwned = _hero.weapons[_hero.weaponIndex].Ammo;
            int AmmoBox = _hero.weapons[_hero.weaponIndex].AmmoBox;
            AmmoText.text = AmmoOwned.ToString() + "/" + (AmmoCapacity * (AmmoBox - 1));
            // An empty magazine with a spare box starts a reload on its own, once no other reload
            // is running.
            if (AmmoOwned <= 0 && AmmoBox > 1 && !_hero.changeWeaponAmmo)
            {
                ChangeWeaponAmmo();
            }
        }
    }

    public void ChangeWeaponAmmo()
    {
        Hero _hero = BattleScene.Instance.GetHero();
        // The capacity is read once, from the weapon in hand when the reload starts.
        int AmmoCapacity = _hero.GetWeaponData(_hero.weaponIndex).AmmoCapacity;

        AudioManager.PlaySound(AudioManager.changeWeaponAmmoSound, 0.1f);

        // The flag blocks gun fire and further reloads until the 2.2 s reload effect's callback
        // fills the magazine of the weapon that started the reload, uses up one of its boxes, shows
        // the ammo of the weapon in hand (reloading it if it was taken up empty meanwhile) and saves.
        _hero.changeWeaponAmmo = true;
        BattleWeapon weapon = _hero.weapons[_hero.weaponIndex];
        _hero.AddExtraPrefab(PoolManager.changeWeaponAmmoPrefab, new Vector3(0.06f, 4.37f), 0, 2.2f, _hero.transform, delegate ()
        {
            _hero.changeWeaponAmmo = false;
            weapon.Ammo = AmmoCapacity;
            weapon.AmmoBox -= 1;
            RefreshAmmotext();

            GameRunningData.SaveWeaponAmmo(weapon);
        });
    }

    public void ShowBuyAmmo(bool show)
    {
        buy_Ammo.SetActive(show);
    }

    public void BuyAmmoSuccess()
    {
        // Fires the trigger on the first Animator found under the buy-ammo dialog.
        buy_Ammo.GetComponentInChildren<Animator>().SetTrigger("buy");
    }

    public void BuyAmmoShake()
    {
        buy_Ammo.GetComponentInChildren<Animator>().SetTrigger("shake");
    }

    /// <summary>
    /// 显示红色效果，受伤时调用
    /// </summary>
    public void ShowDamageEffect()
    {
        // The full-screen effect shows for 1 s. Each splat under RandomBlood shows with
        // probability 1 − life/lifeMax; e.g. at 25% life each shows about 75% of the time. A shown
        // splat sits at a random point in a canvas-sized area centred on its parent, for 0.5 s.
        // The other splats are hidden.
        StartCoroutine(ShowEffect(_damageEffect, 1f));
        var g = _damageEffect.transform.Find("RandomBlood");
        for (int i = 0; i < g.childCount; ++i)
        {
            var t = g.GetChild(i).gameObject;
            if (UnityEngine.Random.value*BattleScene.Instance.hero.lifeMax>BattleScene.Instance.hero.life)
            {
                t.transform.localPosition = new Vector3(
                    UnityEngine.Random.Range(-_uiCanvasWidth * .5f, _uiCanvasWidth * .5f),
                    UnityEngine.Random.Range(-_uiCanvasHeight * .5f, _uiCanvasHeight * .5f)
                    );
                StartCoroutine(ShowEffect(t, .5f));
            }
            else
                t.SetActive(false);
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a pause (timeScale 0) holds the effect on screen until
    /// play resumes.
    /// </summary>
    private IEnumerator ShowEffect(GameObject effect, float duration)
    {
        effect.SetActive(true);

        yield return new WaitForSeconds(duration);

        effect.SetActive(false);
    }

    //战斗暂停
    private float _timeScale;

    /// <summary>
    /// A timeScale of 0 counts as paused. Resuming restores the scale saved when the pause began.
    /// </summary>
    public void TogglePause()
    {
        AudioManager.PlaySound(AudioManager.SelectFilePath, 0.1f);
        if (Time.timeScale == 0)
        {
            Time.timeScale = _timeScale;
            pausePanel.gameObject.SetActive(false);
        }
        else
        {
            _timeScale = Time.timeScale;
            Time.timeScale = 0;
            pausePanel.gameObject.SetActive(true);
        }
    }
    
    /// <summary>
    /// Release is called on each InputAxisButton in the group about to be hidden, before that group
    /// is deactivated.
    /// </summary>
    public void ChangeUI(bool showheroui)
    {
        if(showheroui)
        {
            foreach (var btn in mechUI.GetComponentsInChildren<InputAxisButton>())
            {
                btn.Release();
            }

            mechUI.SetActive(false);
            heroUI.SetActive(true);
        }
        else
        {
            foreach (var btn in heroUI.GetComponentsInChildren<InputAxisButton>())
            {
                btn.Release();
            }

            mechUI.SetActive(true);
            heroUI.SetActive(false);
        }
    }
}
