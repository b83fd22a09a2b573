/*
 * Runs one battle level. Start loads the level data, quest objective and music, then builds the
 * hero with its weapons and adds the randomly chosen enemy spawners. It then sets the first stage
 * bounds and starts the guide one second later. Die events sent through the shared EventBus reach
 * both the quest objective and OnKillZombie, which drives slow motion, achievement counters and
 * combos. Quest completion, a failed resurrection and the Back/Complete buttons all go through
 * Clear, which stops music and coroutines and sets isComplete so later kill events are ignored.
 * Other scripts reach the hero, currency, camera effects and stage bounds through the static
 * Instance set in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// 负责管理一关战斗场景的关键逻辑
public class BattleScene : MonoBehaviour 
{
    // 关卡任务
    public Quest quest;

    // 敌对人物(怪物)一层
    public Transform enemiesRoot;

    /// <summary>
    /// Elapsed battle time; LoadHero passes PlayTime &lt; 2 to the camera follower as its init
    /// flag.
    /// </summary>
    public float PlayTime = 0;

    /// <summary>
    /// Shot and hit counts that feed HitRate.
    /// </summary>
    public int _fireCounter = 0;
    public int _hitCounter = 0;
    public float HitRate
    {
        // With no shots the rate counts as perfect (1.0); for example, 3 hits from 4 shots gives
        // 0.75. Both counters are cast to float so the division is not integer division.
        get { return _fireCounter == 0 ? 1.0f : (float)_hitCounter / (float)_fireCounter; }
    }

    // 系统事件驱动器(在本项目中暂时作为消息系统使用)
    private EventBus _eventBus = new EventBus();
    /// <summary>
    /// Shared message bus: LoadLevel subscribes the quest objective and Start subscribes
    /// OnKillZombie, so one Die event updates both.
    /// </summary>
    public EventBus EventBus
    {
        get { return _eventBus; }
    }

    // 配置单例
    private static BattleScene _instance;
    /// <summary>
    /// Assigned in Awake, so the Start methods of other scripts can already read it; each newly
    /// loaded battle overwrites it.
    /// </summary>
    public static BattleScene Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Level-complete marker placed by ShowPlane; Start hides it, and its active state marks it as
    /// already shown.
    /// </summary>
    public GameObject missionComplete;

    // 玩家控制的角色
    public Character hero;
    /// <summary>
    /// When false, OnKillStageComplete still moves the hero bounds but leaves the camera range
    /// unchanged.
    /// </summary>
    public bool heroControl = true;

    // 关卡数据
    public LevelData levelData;

    // 关卡是否完成标志位
    public bool isComplete = false;
    public bool isBreaking = false;
    /// <summary>
    /// Set by KillAllenemies so the deaths it causes do not count as player kills in OnKillZombie;
    /// in the shown code only Start resets it.
    /// </summary>
    private bool KillAllenemiesFlag = false;
    /// <summary>
    /// Bounds for FightingBuff, the clamped relative gap between the player's total fighting power
    /// and the level's recommended value.
    /// </summary>
    private float FightingBuffMax = 0.5f;
    private float FightingBuffMin = -0.1f;
    public float FightingBuff = 0.0f;
    // 英雄可活动范围调整量
    public Vector2 heroMoveRangeCorrrect = new Vector2(0, 0);

    /// <summary>
    /// Stats panel shown when a level ends normally or when the player declines resurrection.
    /// </summary>
    public BattleStatsPanelController statsPanel;
    /// <summary>
    /// Only kill objectives track stages, so every other objective type reports false.
    /// </summary>
    public bool isLastStage {
        get
        {
            if (questObjectiveKill != null)
            {
                return questObjectiveKill.isLastStage;
            }
            return false;
        }
    }
    /// <summary>
    /// Guide layer; StartGuide shows it and hides it again when no guide zone actually started.
    /// </summary>
    public GameObject m_PanelGuide;     // 新手引导层
    /// <summary>
    /// Reset to -1 every time LoadHero builds a hero.
    /// </summary>
    public int LootWeaponID = 0;

    // 当前关卡的击杀任务目标
    QuestObjective_Kill questObjectiveKill;
    // 当前英雄所处的关卡阶段
    public int currHeroStage = 0;

    // 慢动作效果计时器
    private float _slowEffectTimer = 0;
    // 慢动作效果的击杀计数
    private int _slowEffectCounter = 0;
    // 摄像机震动和变焦
    private CameraShakeZoom _cameraShakeZoom;

    // 场景实例化完成后由系统自动执行逻辑
    private void Awake()
    {
        // Set in Awake rather than Start so that Instance exists before any other component's
        // Start runs.
        _instance = this;
    }

    public List<Zombie> currBreakZombie = new List<Zombie>();
    /// <summary>
    /// Order matters: LoadLevel fills levelData, LoadHero needs it, and OnKillStageComplete(0)
    /// needs the hero because it writes hero.moveRange.
    /// </summary>
    private void Start()
    {
        isComplete = false;
        isBreaking = false;
        missionComplete.SetActive(false);
        KillAllenemiesFlag = false;
        LoadLevel();
        int LevelHeroId = GameRunningData.Instance.LevelHeroId;
        BattleWeapon[] LevelHeroWeapons = GameRunningData.Instance.Weapons;
        float heroPosY = -0.5f;
        // Level 0 ignores the saved hero and loadout and forces hero 1 with two fixed weapons;
        // LoadHero overwrites slot 0 later anyway.
        if (levelData.Id == 0)
        {
            // 初次进入游戏时，修改英雄及弹药
            LevelHeroId = 1;
            LevelHeroWeapons = new BattleWeapon[4] {
                new BattleWeapon() { WeaponId = 2503, Ammo = 100, AmmoBox = 4 },
                new BattleWeapon() { WeaponId = 16, Ammo = 100, AmmoBox = 4 },
                null,
                null,
            };
        }
        // Every level id at or below 0 places the hero at y = -1 instead of -0.5 and makes it
        // effectively invincible below.
        if (levelData.Id <= 0)
        {
            heroPosY = -1;
        }
        LoadHero(LevelHeroId, new Vector3(levelData.StartX, heroPosY, 0), LevelHeroWeapons);
        if (levelData.Id <= 0)
        {
            // 如果是进入游戏的故事场景，则英雄无敌
            hero.lifeMax = 999999;
            hero.life = hero.lifeMax;
        }

        // Each spawner entry rolls independently: with Probability 0.3, a random value above 0.3
        // (about 70% of the time) skips it. Every spawner that passes becomes a separate
        // CharacterSpawner component on this object, parenting its spawns under enemiesRoot.
        List<LevelSpawnerData> spawnersData = DataManager.GetLevelSpawners(levelData.Id).Objects;
        foreach (LevelSpawnerData data in spawnersData)
        {
            if (UnityEngine.Random.value > data.Probability)
                continue;

            CharacterSpawner s = gameObject.AddComponent<CharacterSpawner>();
            s.parent = enemiesRoot;
            s.data = data;
        }
        // Stage 0 sets the first camera range and hero movement bounds; AddGold(0) adds nothing
        // and only refreshes the currency display.
        OnKillStageComplete(0);// 初始化地图相关属性
        AddGold(0);
        EventBus.listeners += OnKillZombie;
       
        AudioManager.PlaySound(AudioManager.MissionStartFilePath, 0.1f);
        // Delayed by a second so the scene and hero are in place before the guide panel appears.
        Invoke("StartGuide", 1f);
    }
    
    // 开始新手引导流程
    private void StartGuide()
    {
        bool hasGuide=false;
        m_PanelGuide.SetActive(true);
        // A guide runs only for story levels (id ≤ 0) or when Util.IsHaveHeroOrMech accepts the
        // hero id. Otherwise the panel that was just shown is hidden again.
        if (levelData.Id <= 0 || Util.IsHaveHeroOrMech(hero.id))
        {
            // Guide zone 2 is the prologue. Until it is finished it is restarted; once finished, a
            // level-specific zone is chosen.
            if (GameRunningData.Instance.FinishedGuideZoneID.Contains(2))
            {
                int id = 0;
                // Level 0 maps to zone 80, and levels 1–49 map to zone level + 29 (level 7 → 36).
                // Any other id, such as -1 or 50, leaves id at 0 and starts no guide.
                switch (levelData.Id)
                {
                    // 故事关卡
                    case 0: id = 80; break;
                    case 1:
                        id = 30; break;
                    case 2:
                        id = 31; break;
                    case 3:
                        id = 32; break;
                    case 4:
                        id = 33; break;
                    case 5:
                        id = 34; break;

                    case 6:
                        id = 35; break;

                    case 7:
                        id = 36; break;

                    case 8:
                        id = 37; break;

                    case 9:
                        id = 38; break;

                    case 10:
                        id = 39; break;

                    case 11:
                        id = 40; break;

                    case 12:
                        id = 41; break;

                    case 13:
                        id = 42; break;

                    case 14:
                        id = 43; break;

                    case 15:
                        id = 44; break;

                    case 16:
                        id = 45; break;

                    case 17:
                        id = 46; break;

                    case 18:
                        id = 47; break;

                    case 19:
                        id = 48; break;

                    case 20:
                        id = 49; break;

                    case 21:
                        id = 50; break;

                    case 22:
                        id = 51; break;

                    case 23:
                        id = 52; break;

                    case 24:
                        id = 53; break;

                    case 25:
                        id = 54; break;

                    case 26:
                        id = 55; break;

                    case 27:
                        id = 56; break;

                    case 28:
                        id = 57; break;

                    case 29:
                        id = 58; break;

                    case 30:
                        id = 59; break;

                    case 31:
                        id = 60; break;

                    case 32:
                        id = 61; break;

                    case 33:
                        id = 62; break;

                    case 34:
                        id = 63; break;

                    case 35:
                        id = 64; break;

                    case 36:
                        id = 65; break;

                    case 37:
                        id = 66; break;

                    case 38:
                        id = 67; break;

                    case 39:
                        id = 68; break;

                    case 40:
                        id = 69; break;

                    case 41:
                        id = 70; break;

                    case 42:
                        id = 71; break;

                    case 43:
                        id = 72; break;

                    case 44:
                        id = 73; break;

                    case 45:
                        id = 74; break;

                    case 46:
                        id = 75; break;

                    case 47:
                        id = 76; break;

                    case 48:
                        id = 77; break;

                    case 49:
                        id = 78; break;
                }
                if (id > 0)
                    hasGuide = GuideUIControler.m_pIns.StartGuideZoneByID(id);
            }
            else
                hasGuide = GuideUIControler.m_pIns.StartGuideZoneByID(2);    // 如果还未完成序章则重新开始，保证流程问题
        }

       // StartGuideZoneByID's result decides whether the guide layer stays visible.
       if (!hasGuide)
            m_PanelGuide.SetActive(false);
    }

    // 加载关卡，所有与关卡相关的逻辑执行
    private void LoadLevel()
    {
        // 获取数据表数据
        levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
        // The difference is multiplied by 1.0f before dividing so the ratio is a float. With a
        // recommended power of 1000, a total of 1200 gives 0.2, 2000 gives 1.0 (clamped to 0.5)
        // and 800 gives -0.2 (clamped to -0.1).
        FightingBuff = (FightingControler.GetAllFighting() - levelData.RecommendedFighting) * 1.0f / (levelData.RecommendedFighting);
        FightingBuff = Mathf.Clamp(FightingBuff, FightingBuffMin, FightingBuffMax);
        // 设置背景音乐
        string path = AudioManager.BattleBgMusicFilePath[UnityEngine.Random.Range(0, AudioManager.BattleBgMusicFilePath.Length)];
        // Music comes from a random battle track by default. If the street's original index is a
        // valid track index that track is used instead, and boss levels (Type 2) always get the
        // boss music.
        int orginalStreetNum = Util.GetOriginalID(levelData.StreetId);
        if (orginalStreetNum < AudioManager.BattleBgMusicFilePath.Length)
        {
            path = AudioManager.BattleBgMusicFilePath[orginalStreetNum];
        }
        if(levelData.Type == 2)
            path = AudioManager.BossFilePath;
        AudioManager.Instance.PlayMusic(path,0.5f);

        // 创建关卡任务对象
        quest = gameObject.AddComponent<Quest>();

        // 根据关卡数据创建任务目标
        QuestObjective q = gameObject.AddComponent("QuestObjective_" + levelData.QuestObjectiveType) as QuestObjective;
        // For "10,20,30", Init gets 30 (the last value, the overall target), and a kill objective
        // also keeps the whole array as per-stage targets.
        int[] questObjectiveTarget = Util.GetIntArrayFromString(levelData.QuestObjectiveTarget, ',');// 关卡要求击杀或者收集的目标怪物的数量
        q.Init(questObjectiveTarget[questObjectiveTarget.Length - 1],levelData.QuestStatusTextFormat);
        if (q is QuestObjective_Kill)
        {
            questObjectiveKill = (QuestObjective_Kill)q;
            questObjectiveKill.zombieId = int.Parse(levelData.QuestObjectiveParam);
            questObjectiveKill.questStageTargets = questObjectiveTarget;
            currHeroStage = 0;
        }

        quest.objectives = q;
        // Level 0 registers no finish callback, so completing its quest does not run
        // OnQuestFinish.
        if (levelData.Id != 0)
        {
            quest.onFinish.Add(new EventDelegate(OnQuestFinish));
        }
        _eventBus.listeners += quest.objectives.OnEvent;
    }

    // 创建英雄人物
    public void LoadHero(int HeroId, Vector3 HeroPos, BattleWeapon[] Weapons)
    {
        // The id from Util.GetCurrMaxID, not HeroId itself, is used for the data lookup and is
        // also stored on the hero.
        int heroid = Util.GetCurrMaxID(false, HeroId);
        HeroData heroData = DataManager.Heroes.GetObject(heroid);
        GameObject heroPrefab = PoolManager.Instance.BorrowResource(heroData.PrefabPath);
        hero = heroPrefab.GetComponent<Character>();

        hero.lifeBar = BattleUIController.Instance.lifeBar;
        hero.id = heroid;
        hero.Init(null);

        int _crrFavWpnId = heroData.FavoriteWeaponID;

        // Slot 0 is always replaced by the hero's favorite weapon. This writes into the caller's
        // array, so GameRunningData.Instance.Weapons is changed when that array is passed in.
        Weapons[0] = new BattleWeapon() { WeaponId = Util.GetCurrMaxID(true, _crrFavWpnId), Ammo = 100, AmmoBox = 4 };
        if (hero is Hero)
        {
            Hero playerHero = hero as Hero;
            // 加载武器
            playerHero.weaponMount.DestroyAllChild();
            playerHero.weaponIndex = -1;
            playerHero.weapons = new BattleWeapon[4];

            // 只需要计算枪械，传入的参数中不是NULL的才是
            // 只有是枪械的时候才分配武器槽位。
            int _goodsWeapon = 0;//已装备武器是槽位编号
            // Null and zero-id entries are skipped and the rest are packed into consecutive slots.
            // For example, [A, null, B, null] becomes [A, B, null, null], with weaponIndex
            // pointing at the first filled slot (0).
            for (int i = 0; i < Weapons.Length; i++)
            {
                BattleWeapon w = Weapons[i];
                if (w == null || w.WeaponId == 0)
                    continue;
                // Ammo state comes from LoadWeaponAmmo, then the WeaponId is set again on the
                // loaded entry.
                playerHero.weapons[_goodsWeapon] = GameRunningData.LoadWeaponAmmo(w.WeaponId);
                playerHero.weapons[_goodsWeapon].WeaponId = w.WeaponId;
                if (playerHero.weaponIndex < 0)
                    playerHero.weaponIndex = _goodsWeapon;
                _goodsWeapon++;
            }
            playerHero.UpdateWeapon(null ,false);
        }
        // 设置英雄的初始位置
        hero.transform.position = HeroPos;

        // 添加刚体
        Rigidbody2D rigid = heroPrefab.AddMissingComponent<Rigidbody2D>();
        // A heavy, strongly damped body with rotation locked and no gravity, so the hero moves
        // freely on the 2D plane without falling or spinning.
        rigid.mass = 100f;
        rigid.drag = 100f;
        rigid.fixedAngle = true;
        rigid.gravityScale = 0;

        // 加载英雄头像资源，更新UI
        Transform heroHead = ((GameObject)Instantiate(heroData.HeadPrefab)).transform;

        // The old avatar is removed before the new head is attached, so only one avatar is shown.
        BattleUIController.Instance.avatar.DestroyAllChild();
        BattleUIController.Instance.avatar.AttachChild(heroHead, true);
        BattleUIController.Instance.fighting.text = FightingControler.GetAllFighting().ToString();
        // Raising the depth by 3 makes the head sprites draw above the avatar frame's other
        // widgets.
        foreach (UI2DSprite sp in heroHead.GetComponentsInChildren<UI2DSprite>())
        {
            sp.depth = sp.depth + 3;
        }

        LootWeaponID = -1;
        // 设置摄像机跟踪的目标
        Camera.main.GetComponent<CameraFollower>().Init(hero.transform, PlayTime < 2);
        _cameraShakeZoom = Camera.main.GetComponent<CameraShakeZoom>();
    }

    // 获取场景中的所有敌对角色
    public Character[] GetEnemies()
    {
        // Every Character under enemiesRoot, including ones already dying; callers filter them
        // with Dying.
        return enemiesRoot.GetComponentsInChildren<Character>();
    }
    public void GetGoldInScreen() {
        // The coin icon's UI position is projected to the screen and then back into the world at z
        // = 1 in front of the main camera. Each gold loot under enemiesRoot gets this point with
        // 100f.
        Loot_Gold[] itemlist = enemiesRoot.GetComponentsInChildren<Loot_Gold>();
        if (itemlist == null)
            return;
        GameObject go = BattleUIController.Instance.priceIcon.transform.FindChild("IconCoin").gameObject;
        Camera c = NGUITools.FindCameraForLayer(go.layer);
        Vector3 v = c.WorldToScreenPoint(go.transform.position);
        v.z = 1f;
        v = UnityEngine.Camera.main.ScreenToWorldPoint(v);
        foreach (Loot_Gold going in itemlist) {
            going.GoldInScreen(v, 100f);
        }
    }
    public void GetGemInScreen() {
        // Same projection as GetGoldInScreen, using the gem icon and the gem loot.
        Loot_Gem[] itemlist = enemiesRoot.GetComponentsInChildren<Loot_Gem>();
        if (itemlist == null)
            return;
        GameObject go = BattleUIController.Instance.priceIcon.transform.FindChild("IconGem").gameObject;
        Camera c = NGUITools.FindCameraForLayer(go.layer);
        Vector3 v = c.WorldToScreenPoint(go.transform.position);
        v.z = 1f;
        v = UnityEngine.Camera.main.ScreenToWorldPoint(v);
        foreach (Loot_Gem going in itemlist) {
            going.GemInScreen(v, 100f);
        }
    }
    #region 击杀相关处理
    // 当战斗场景技能杀怪时的事件监听方法
    private void OnKillZombie(EventBus.EventType type, object param)
    {
        // Kills stop counting once the level is complete, during KillAllenemies, and while the
        // hero is dying.
        if (isComplete || KillAllenemiesFlag)// 通关结束不再记录各项数据
        {
            return;
        }
        if (hero.Dying)
            return;
        switch (type)
        {
            case EventBus.EventType.Die:       // 怪物死亡
                // Counts deaths within the current 0.2-second window that Update resets. The fifth
                // death in one window slows time to 0.2 with a 1.5× zoom on the dead character
                // over 2 s, then restarts the count.
                _slowEffectCounter++;//显示慢动作展示技能
                if (_slowEffectCounter >= 5)
                {
                    _slowEffectTimer = 0;
                    _slowEffectCounter = 0;
                    SlowAndZoomIn(0.2f, (param as Character).transform.position, 1.5f, 2f);
                }
                if (param is Zombie)
                {
                    GameRunningData.Instance.AchievementKill++;
                    // defenceType 4 is treated as a boss here and in Rseurrection, so it also
                    // counts toward the boss achievement.
                    if (((Zombie)param).defenceType == 4)
                    {
                        GameRunningData.Instance.AchievementBoss++;
                    }
                    BattleUIController.Instance.combo.AddCombo();
                    TaskControler.TypeKill(((Zombie)param).id);
                }

                break;
            default:break;
        }
    }
    #endregion


    // 震动屏幕效果
    public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool damp)
    {
        // Only forwards to the CameraShakeZoom taken from the main camera in LoadHero, so LoadHero
        // must run first.
        _cameraShakeZoom.ShakeScreen(amplitudeX, amplitudeY, duration, times, damp);
    }

    // 减速缩放 场景timeScale 时间比例， center 缩放中心 ， zoom 拉近比例 ， duration 动作持续时间 ， stay 等待时间
    public void SlowAndZoomIn(float timeScale, Vector3 center, float zoom, float duration, float stay = 0, bool ignoreCamRange = false)
    {
        _cameraShakeZoom.SlowAndZoomIn(timeScale,center,zoom,duration,stay,ignoreCamRange);
    }

    private void Update()
    {
        // Time.deltaTime is scaled by timeScale, so during slow motion the 0.2-second kill window
        // lasts longer in real time.
        _slowEffectTimer += Time.deltaTime;
        if (_slowEffectTimer > 0.20f)
        {
            _slowEffectTimer = 0.0f;
            _slowEffectCounter = 0;
        }
    }

    /// <summary>
    /// StopAllCoroutines only stops coroutines started on this component. Setting isComplete makes
    /// OnKillZombie ignore every later kill.
    /// </summary>
    private void Clear()
    {
        // 结束背景音乐
        AudioManager.Instance.StopMusic();

        // 只让场景中动态创建的协同执行程序停止
        // 这样就可以已免其它脚本中也被强行停止运行而打断流程的情况
        // 其它脚本可以通过OnDisable()执行类似的清理工作
        
        StopAllCoroutines();
        isComplete = true;
    }
    // 任务达成事件处理方法
    public void OnQuestFinish()
    {
        AudioManager.PlaySound(AudioManager.MissionCompleteFilePath, 0.1f);
        // Boss objectives also kill the remaining zombies. KillAllenemies raises its flag first,
        // so those deaths are not counted.
        if (quest.objectives is QuestObjective_Boss)
        {
            KillAllenemies(true);// 干掉其他怪物
        }
        
        bool hasGuide = false;
        // For the story level -1, guide zone 12 replaces the completion marker; the marker is
        // shown only if that guide does not start.
        if (levelData.Id == -1)
        {
            hasGuide = GuideUIControler.m_pIns.StartGuideZoneByID(12);
        }
        if(!hasGuide)
            ShowPlane(hero.transform.position.x, false);
    }

    /// <summary>
    /// freeResurrection is cleared before guide zone 81 starts.
    /// </summary>
    public void OnBossGuideQuestFinish() {
        (hero as Hero).freeResurrection = false;// 引导中 Boss 奖励
        GuideUIControler.m_pIns.StartGuideZoneByID(81);
    }

    public void ShowPlane(float posx, bool isYZero)
    {
        // Returns at once if the marker is already shown, so it is placed only once.
        if (missionComplete.activeSelf)
            return;
        float posy = 0;
        if (!isYZero)
        {
            // The marker goes toward the side with more room. With bounds -3..1 and the hero at y
            // = -2.5, 3.5 units above beats 0.5 below, so y = 1; otherwise it sits at yMin + 0.8.
            float distanceToMax = hero.moveRange.yMax - hero.transform.position.y;
            float distanceToMin = hero.transform.position.y - hero.moveRange.yMin;
            posy = distanceToMax > distanceToMin ? hero.moveRange.yMax : hero.moveRange.yMin + 0.8f;
        }
        missionComplete.transform.SetX(posx);
        missionComplete.transform.SetY(posy);
        missionComplete.SetActive(true);
    }

    /// <summary>
    /// 战斗场景返回按钮逻辑
    /// </summary>
    public void Back()
    {
        // Clear runs before the scene load is requested. Story levels (id ≤ 0) return to the main
        // menu, and all others return to level select.
        Clear();
        if (GameRunningData.Instance.LevelId <= 0)
        {
            // 进入主菜单场景
            Loading.Instance.ApplicationLoadLevel("MainMenu", 1);
        }
        else
        {
            // 进入选关入口场景
            Loading.Instance.ApplicationLoadLevel("Level", 1);
        }

        // The battle's hero and slot 0 weapon are reset to the owned hero and its favorite weapon
        // for the next battle.
        GameRunningData.Instance.LevelHeroId = GameRunningData.Instance.HeroId;
        int _crrFavWpnId = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
        GameRunningData.Instance.Weapons[0].WeaponId = Util.GetCurrMaxID(true, _crrFavWpnId);
    }

    /// <summary>
    /// 关卡场景完成按钮逻辑
    /// </summary>
    public void Complete()
    {
        Clear();
        // Finishing story level -1 saves CurrLevel = -1 and LevelId = 0, then reloads the Battle
        // scene with level 0; every other level opens the stats panel.
        if (levelData.Id == -1)
        {
            GameRunningData.Instance.CurrLevel = levelData.Id;
            GameRunningData.Instance.LevelId = GameRunningData.Instance.CurrLevel + 1;
            GameRunningData.Save();

            // 进入关卡场景
            Loading.Instance.ApplicationLoadLevel("Battle", 1);
        }
        else
        {
            // 进入统计面板
           statsPanel.Show();
        }
    }

    public void GameOver()
    {
        // The delegate passed to ShowFUHUO is the failure path: it calls
        // CallbackBuyRseurrectionFailed with null.
        GiftUIControl.Instance.ShowFUHUO(delegate{ CallbackBuyRseurrectionFailed(null);});
    }

    public void CallbackBuyRseurrectionFailed(BuyData _item)
    {
        // Hides the hero and any completion marker, then ends the battle through Clear and shows
        // the stats.
        hero.gameObject.SetActive(false);
        if (missionComplete.activeSelf)
            missionComplete.SetActive(false);
        Clear();
        statsPanel.Show();
    }
    public void CallbackBuyRseurrectionSuccess(BuyData _item)
    {
        // 购买复活成功以后，执行场况中添加轰炸机逻辑
        Transform t = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionFighterFilePath).transform;
        enemiesRoot.AttachChild(t, false);
        t.GetComponent<ResurrectionFighter>().Init(PoolManager.Instance._resourcePool[PoolManager.ResurrectionFighterFilePath]);
        t.GetComponent<ResurrectionFighter>().Show(levelData.FighterBombCount, levelData.FighterStartBombTime,levelData.FighterBombCooldownTime,levelData.FighterBombDamage);
    }

    /// <summary>
    /// 英雄复活，并对周围的怪物造成冲击
    /// </summary>
    public void Rseurrection()
    {
        (hero as Hero).Resurrection();
        // After reviving, the screen shakes and time runs at 0.9 speed while the camera zooms 1.3×
        // on the hero for 0.6 s.
        ShakeScreen(0f, 0.07f, 0.87f, 5, true);
        SlowAndZoomIn(0.9f, hero.transform.position, 1.3f, 0.6f);
        Character[] enemies = GetEnemies();
        foreach (Character enemy in enemies)
        {
            if (enemy.Dying)
                continue;
            if (!(enemy is Zombie))
                continue;
            Vector3 offset = enemy.transform.position - hero.transform.position;
            // Boxes are axis-aligned around the hero. A boss within 4×3 units is knocked back and
            // takes scale 0.1 damage. Any other zombie within 1.5×1 units dies, and one within 3×2
            // units is knocked back and takes scale 0.2 damage. For example, offset (2, 0.5) falls
            // in the outer box; anything farther is untouched.
            if (enemy.defenceType == 4)
            {
                // Boss 只受到击退和少量伤害
                if (Mathf.Abs(offset.x) <= 4f && Mathf.Abs(offset.y) <= 3f)
                {
                    enemy.Knockback(2f);
                    enemy.TakeDamageByScale(0.1f, 0);
                }
            }
            else if (Mathf.Abs(offset.x) <= 1.5f && Mathf.Abs(offset.y) <= 1f)
            {
                enemy.Die();
            }
            else if (Mathf.Abs(offset.x) <= 3f && Mathf.Abs(offset.y) <= 2f)
            {
                enemy.Knockback(2f);
                enemy.TakeDamageByScale(0.2f, 0);
            }
        }
    }

    // 增加金币并刷新界面
    public void AddGold(int value)
    {
        // The shared total in GameRunningData is changed first, then the price display is
        // refreshed.
        GameRunningData.Instance.GoldSize += value;
        BattleUIController.Instance.priceIcon.UpdatePrice();
    }

    // 增加宝石并刷新界面
    public void AddGem(int value)
    {
        GameRunningData.Instance.GemSize += value;
        BattleUIController.Instance.priceIcon.UpdatePrice();
    }

    // 数字标签逐渐增加的效果
    private IEnumerator AddTextNum(UILabel label, int value, float duration = 0.2f)
    {
        // The label must hold an integer. With value 100 over 0.2 s it shows +50 at t = 0.1 and
        // ends exactly at num + 100 whatever the frame timing.
        int num = int.Parse(label.text);
        float t = 0;
        while (t < duration)
        {
            label.text = (num + (int)(value * t / duration)).ToString();
            yield return new WaitForFixedUpdate();
            t += Time.deltaTime;
        }
        label.text = (num + value).ToString();
    }

    /// <summary>
    /// 杀死场景中所有的敌人
    /// </summary>
    public void KillAllenemies(bool onlyZombie)
    {
        // The flag is raised before the deaths, so OnKillZombie ignores them. With onlyZombie
        // true, non-Zombie characters are spared.
        KillAllenemiesFlag = true;
        Character[] enemies = GetEnemies();
        foreach (Character enemy in enemies)
        {
            if (enemy.Dying)
                continue;
            if (onlyZombie && !(enemy is Zombie))
                continue;
            enemy.Die();
        }
    }

    /// <summary>
    /// 英雄可活动范围根据不同关卡阶段进行设置
    /// </summary>
    public void OnKillStageComplete(int stageId)
    {
        // 获取当前关卡对应的阶段性地图边界
        float xMin = stageId <= 0 ? 0 : float.Parse(levelData.CameraRangeX.Split(new char[] { ',' })[stageId - 1]);
        // CameraRangeX lists each stage's right edge. For "20,45,70": stage 0 gives 0..20, and
        // stage 1 gives 20..45 (the previous entry to its own).
        float xMax = Util.GetIntArrayFromString(levelData.CameraRangeX, ',')[stageId];

        // 设置摄像机在运动时的显示边界
        if(heroControl)
            Camera.main.GetComponent<CameraFollower>().rangeX = new Vector2(xMin, xMax);

        // 调整英雄的移动范围
        hero.moveRange.xMin = xMin - 3.6f + heroMoveRangeCorrrect.x;
        hero.moveRange.xMax = xMax + 3.6f + heroMoveRangeCorrrect.y;

        // 每次传入后就需要将之置为0
        heroMoveRangeCorrrect = new Vector2(0, 0);
    }

    /// <summary>
    /// 英雄是否已经走到了边界的靠近范围内
    /// </summary>
    /// <returns></returns>
    public bool IsHeroArriveBorder()
    {
        // True once the hero is within 6 units of its right movement bound.
        return hero.transform.position.x >= hero.moveRange.xMax - 6.0f;
    }

    /// <summary>
    /// 获取当前玩家驾驶的角色
    /// </summary>
    /// <returns></returns>
    public Hero GetHero()
    {
        // If the hero is not a Hero, this falls back to the hero held by the mech control.
        Hero p = hero as Hero;
        if (p == null)
        {
            p = BattleUIController.Instance.mechControl.hero as Hero;
        }
        return p;
    }

    /// <summary>
    /// 断气的效果
    /// </summary>
    /// <param name="DurationTime"></param>
    public void Breaked(float DurationTime)
    {
        // Reuses an existing BreakManager if there is one and re-runs Init with the new duration.
        BreakManager breakmanager = NGUITools.AddMissingComponent<BreakManager>(gameObject);
        breakmanager.Init(DurationTime);
    }
}
