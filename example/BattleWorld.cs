// Builds the Battle scene as the engine would load it: camera, battle scene with its enemies
// root, street, battle UI with every widget and the children the scripts find by name, the
// plane and its atomic bomb, results panels, pause panel, gift and dialog panels and the guide
// layer. Objects are wired while their roots are inactive and woken in scene order.
using System.Collections.Generic;
using UnityEngine;

public class BattleWorld
{
    public Camera camera;
    public BattleScene scene;
    public BattleUIController ui;
    public BattleStatsPanelController stats;
    public GiftUIControl gift;
    public DialogUIControl dialog;
    public GameObject plane;
    public GameObject atomicBomb;

    /// <summary>
    /// Every top-level object made through Root, kept in creation order. Parenting one under
    /// another later does not remove it from this list, so each still gets its own activation in
    /// Load.
    /// </summary>
    private List<GameObject> _roots = new List<GameObject>();

    /// <summary>
    /// Objects start inactive so that components added now do not get Awake or OnEnable until Load
    /// activates them, after all their fields have been assigned below.
    /// </summary>
    private GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        _roots.Add(go);
        return go;
    }

    /// <summary>
    /// Sets the level id before anything is built or woken, so scripts that read GameRunningData
    /// while waking already see this level.
    /// </summary>
    public static BattleWorld Load(int levelId)
    {
        GameRunningData.Instance.LevelId = levelId;
        BattleWorld w = new BattleWorld();
        w.BuildAll();
        // Activation follows creation order: Main Camera, UI, BattleScene, then Street. The UI
        // root is parented under the camera but keeps activeSelf false, so its widgets stay asleep
        // until its own turn in this loop.
        foreach (GameObject root in w._roots)
            root.SetActive(true);
        return w;
    }

    private void BuildAll()
    {
        // camera
        GameObject cam = Root("Main Camera");
        // The MainCamera tag is what lets Camera.main return this camera.
        cam.tag = "MainCamera";
        // A z of -10 keeps the camera in front of the z = 0 play plane; the UI root's local z of 5
        // puts it at world z -5, still in front.
        cam.transform.position = new Vector3(0, 0, -10);
        camera = cam.AddComponent<Camera>();
        // orthographicSize is half the visible height, so 3.6 shows 7.2 world units top to bottom
        // when the camera draws orthographically.
        camera.orthographicSize = 3.6f;
        cam.AddComponent<CameraFollower>();
        cam.AddComponent<CameraShakeZoom>();
        CameraBG bg = Build.Child<CameraBG>(cam.transform, "CameraBG");
        bg.top = Build.Child(bg.transform, "Top");
        bg.left = Build.Child(bg.transform, "Left");

        BuildUI(cam.transform);

        // battle scene
        GameObject sceneGo = Root("BattleScene");
        scene = sceneGo.AddComponent<BattleScene>();
        scene.enemiesRoot = Build.Child(sceneGo.transform, "Enemies").transform;
        // The plane field holds this MissionComplete object, an active child of the still-inactive
        // BattleScene root.
        plane = Build.Child(sceneGo.transform, "MissionComplete");
        BattleComplete complete = plane.AddComponent<BattleComplete>();
        // A 1.5 by 1 trigger box centred on the plane's origin.
        Build.Box(plane, 1.5f, 1f, 0, 0, true);
        Animator pa = plane.AddComponent<Animator>();
        // The plane's flyAway events run in time order: GetGoldInScreen at 0.3, then OnComplete at
        // 1.5.
        pa.AddEvent("flyAway", true, 0.3f, "GetGoldInScreen");
        pa.AddEvent("flyAway", true, 1.5f, "OnComplete");
        // Created inactive and never switched on by Load, which wakes only the roots, so the bomb
        // stays hidden until something activates it.
        atomicBomb = Build.Child(sceneGo.transform, "AtomicBomb", false);
        // The bomb's own BattleComplete is not stored anywhere; it only receives the bomb
        // animator's events below.
        atomicBomb.AddComponent<BattleComplete>();
        Animator ba = atomicBomb.AddComponent<Animator>();
        // The bomb's three events fire in order: sound at 0.3, KillAllenemies at 0.5,
        // OnAtomicBombComplete at 1.5.
        ba.AddEvent(null, null, 0.3f, "OnBoomSoundPlay");
        ba.AddEvent(null, null, 0.5f, "KillAllenemies");
        ba.AddEvent(null, null, 1.5f, "OnAtomicBombComplete");
        complete.AtomicBomb = atomicBomb;
        scene.missionComplete = plane;
        scene.statsPanel = stats;
        // _guide was filled in at the end of BuildUI, which is why it is a field rather than a
        // local.
        scene.m_PanelGuide = _guide;
        Build.Button(ui.pausePanel.transform, "BackButton", scene.Back);

        // street
        Root("Street").AddComponent<StreetControl>();
    }

    /// <summary>
    /// Hands the guide layer from BuildUI to BuildAll, which gives it to the scene.
    /// </summary>
    private GameObject _guide;

    private void BuildUI(Transform cam)
    {
        GameObject root = Root("UI");
        // Parented to the camera so the UI moves with it; the local z of 5 places it between the
        // camera and the play plane.
        root.transform.parent = cam;
        root.transform.localPosition = new Vector3(0, 0, 5);
        // Layer 5 is Unity's built-in UI layer. Build.Child does not copy layers, so only this
        // root and the two price icons below carry it.
        root.layer = 5;
        Transform t = root.transform;
        ui = root.AddComponent<BattleUIController>();
        ui.lifeBar = Build.Child<LifeBar>(t, "LifeBar");
        ui.lifeBar.slider = Build.Slider(ui.lifeBar.transform, "Slider");
        ui.avatar = Build.Child(t, "Avatar").transform;
        // The boss bar starts hidden; its name and split labels live under it.
        ui._bossBlood = Build.Child<BossBlood>(t, "BossBlood", false);
        ui._bossBlood.slider = Build.Slider(ui._bossBlood.transform, "Slider");
        ui._bossBlood.nameLabel = Build.Label(ui._bossBlood.transform, "Name");
        ui._bossBlood.splitLabel = Build.Label(ui._bossBlood.transform, "Split");
        ui.buy_Ammo = Build.Child(t, "BuyAmmo");
        Build.Child<Animator>(ui.buy_Ammo.transform, "Anim");
        // The buy-ammo press drives the "Buy Ammo" axis with a value of 1.
        Axis(ui.buy_Ammo.transform, "BuyAmmoButton", "Buy Ammo", 1);
        ui.battleGo = Build.Child<BattleGo>(t, "BattleGo");
        ui.battleGo.goObj = Build.Child(ui.battleGo.transform, "Go");
        ui.combo = Build.Child<Combo>(t, "Combo");
        ui.combo.comboLabel = Build.Label(ui.combo.transform, "Label", false);
        ui.AmmoText = Build.Label(t, "AmmoText");
        ui.mainBatteryCount = Build.Label(t, "MainBatteryCount");
        ui._warning = Build.Child<Warning>(t, "Warning");
        ui._warning.banner = Build.Child(ui._warning.transform, "Banner", false);
        ui._damageEffect = Build.Child(t, "DamageEffect");
        // RandomBlood gets four inactive children, named Blood0 to Blood3.
        Transform blood = Build.Child(ui._damageEffect.transform, "RandomBlood").transform;
        for (int i = 0; i < 4; i++)
            Build.Child(blood, "Blood" + i, false);
        ui.priceIcon = Build.Child<PriceIcon>(t, "PriceIcon");
        ui.priceIcon.goldLabel = Build.Label(ui.priceIcon.transform, "Gold");
        ui.priceIcon.gemLabel = Build.Label(ui.priceIcon.transform, "Gem");
        GameObject coin = Build.Child(ui.priceIcon.transform, "IconCoin");
        coin.layer = 5;
        // Icons sit at local (-5, 3) and (-3, 3) relative to PriceIcon, two units apart.
        coin.transform.localPosition = new Vector3(-5, 3, 0);
        GameObject gem = Build.Child(ui.priceIcon.transform, "IconGem");
        gem.layer = 5;
        gem.transform.localPosition = new Vector3(-3, 3, 0);
        ui.fighting = Build.Label(t, "Fighting");
        ui.addBloodTip = Build.Child(t, "AddBloodTip", false);
        ui.daoButton = Build.Child<DaoButton>(t, "DaoButton");
        ui.joyStick = Build.Child(t, "JoyStick");
        ui.otherUI = Build.Child(t, "OtherUI");
        // The mech button sits under OtherUI rather than directly on the UI root.
        ui.mechControl = Build.Child<MechControl>(ui.otherUI.transform, "MechButton");
        ui.mechControl.lockObj = Build.Child(ui.mechControl.transform, "Lock");
        ui.breakAttackTween1 = Build.Child(t, "BreakAttackTween1");
        ui.breakAttackTween2 = Build.Child(t, "BreakAttackTween2");

        // hero controls
        ui.heroUI = Build.Child(t, "HeroUI");
        Transform hui = ui.heroUI.transform;
        ui.rollButton = Build.Child<RollButton>(hui, "RollButton");
        ui.rollButton.cooldownMask = Build.Slider(ui.rollButton.transform, "Mask");
        Build.Child(ui.rollButton.transform, "Roll");
        Build.Child(ui.rollButton.transform, "Sprint");
        Axis(hui, "Medical", "Medical", 1);
        Axis(hui, "Grenades", "Grenades", 1);
        // AttackButton1 and DaoAttack share the Fire axis with opposite values, -1 and 1.
        Axis(hui, "AttackButton1", "Fire", -1);
        Axis(hui, "DaoAttack", "Fire", 1);
        Axis(hui, "Roll", "Roll", 1);
        ui.Medical_BuyItem = hui.Find("Medical").gameObject.AddComponent<BuyItem>();
        // The two shop items are ids 1 for medical and 2 for grenades.
        ui.Medical_BuyItem.itemId = 1;
        ui.Medical_BuyItem.countLabel = Build.Label(hui.Find("Medical"), "Count");
        ui.Grenades_BuyItem = hui.Find("Grenades").gameObject.AddComponent<BuyItem>();
        ui.Grenades_BuyItem.itemId = 2;
        ui.Grenades_BuyItem.countLabel = Build.Label(hui.Find("Grenades"), "Count");
        GameObject breakGo = Build.Child(hui, "BreakButton");
        // The break button reuses RollButton for its cooldown mask, with BreakButton added beside
        // it on the same object.
        ui.breakButton = breakGo.AddComponent<RollButton>();
        ui.breakButton.cooldownMask = Build.Slider(breakGo.transform, "Mask");
        breakGo.AddComponent<BreakButton>();
        // A 3D BoxCollider of unit size, unlike the 2D box on the plane, placed at local (5,
        // -2.5).
        breakGo.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
        breakGo.transform.localPosition = new Vector3(5, -2.5f, 0);
        ui._switchButton = Build.Child<SwitchButton>(hui, "SwitchButton");
        // There are four slots, matching the loop below.
        ui._switchButton.slots = new WeaponBarItem[4];
        for (int i = 0; i < 4; i++)
        {
            // Copies i so each lambda captures its own value. All callbacks would otherwise share
            // the loop variable and see 4 after the loop ends. With the copy, clicking Slot2 calls
            // OnSlotClick(2).
            int slot = i;
            SwitchButton sb = ui._switchButton;
            Transform button = Build.Button(sb.transform, "Slot" + i, () => sb.OnSlotClick(slot)).transform;
            WeaponBarItem item = Build.Child<WeaponBarItem>(button, "Item");
            item.weaponRoot = Build.Child(item.transform, "WeaponRoot").transform;
            item.weaponName = Build.Label(item.transform, "Name");
            sb.slots[i] = item;
        }

        // mech controls
        ui.mechUI = Build.Child(t, "MechUI");
        Transform mui = ui.mechUI.transform;
        Axis(mui, "MechFire", "Fire", -1);
        ui.mainBatteryButton = Build.Child<RollButton>(mui, "MainBattery");
        ui.mainBatteryButton.cooldownMask = Build.Slider(ui.mainBatteryButton.transform, "Mask");
        // The main battery fires through the Roll axis with value 1, the same axis and value as
        // the hero's Roll button.
        Axis(mui, "MainBatteryFire", "Roll", 1);

        // pause panel
        Build.Button(t, "PauseButton", ui.TogglePause);
        // The pause panel starts hidden; Pause and Resume both call TogglePause.
        ui.pausePanel = Build.Child<BattlePausePanelController>(t, "PausePanel", false);
        ui.pausePanel._questUI = QuestPanel(ui.pausePanel.transform, "QuestUI");
        Build.Button(ui.pausePanel.transform, "ResumeButton", ui.TogglePause);

        // results
        stats = Build.Child<BattleStatsPanelController>(t, "StatsPanel", false);
        Transform st = stats.transform;
        stats.TouchText = Build.Child(st, "TouchText");
        Animator sa = stats.gameObject.AddComponent<Animator>();
        sa.AddEvent(null, null, 1f, "PanelDownFinish");
        Build.Button(st, "Continue", stats.OnClickContinue);
        Build.Button(st, "Buy", stats.OnBuyClick);
        // Win and Lose are both inactive children of the stats panel, and the controller gets both
        // references.
        BattleStatsPanelWin win = Build.Child<BattleStatsPanelWin>(st, "Win", false);
        win.lifeLabel = Build.Label(win.transform, "Life");
        win.timeLabel = Build.Label(win.transform, "Time");
        win.hitRateLabel = Build.Label(win.transform, "HitRate");
        win.coinLabel = Build.Label(win.transform, "Coin");
        win.gemLabel = Build.Label(win.transform, "Gem");
        win.scoreIcons = Build.Child(win.transform, "ScoreIcons").transform;
        // One inactive icon per grade, C through S.
        foreach (string n in new string[] { "C", "B", "A", "S" })
            Build.Child(win.scoreIcons, n, false);
        // the score icons' drop clip tells the results panel when it lands
        win.scoreIcons.gameObject.AddComponent<AnimationEventTrigger>().target = new EventDelegate(stats.PanelScoreIconsDown);
        win.scoreIcons.gameObject.AddComponent<Animator>().AddEvent(null, null, 0.5f, "Call");
        win.endSlot = Build.Child<BattleStatsPanelEndSlot>(win.transform, "EndSlot", false);
        win.endSlot.rewardLabel = Build.Label(win.endSlot.transform, "Reward");
        win.lootFragmentUI = Build.Child<LootFragmentUI>(win.transform, "LootFragment");
        win.lootFragmentUI.heroLabel = Build.Label(win.lootFragmentUI.transform, "Hero");
        win.lootFragmentUI.weaponLabel = Build.Label(win.lootFragmentUI.transform, "Weapon");
        win.lootFragmentUI.mechLabel = Build.Label(win.lootFragmentUI.transform, "Mech");
        stats._battleStatsPanelWin = win;
        BattleStatsPanelLose lose = Build.Child<BattleStatsPanelLose>(st, "Lose", false);
        lose.dead = Build.Child(lose.transform, "Dead");
        lose.content = Build.Label(lose.transform, "Content").gameObject;
        lose.recommend = Build.Child(lose.transform, "Recommend");
        Transform rec = lose.recommend.transform;
        Build.Label(rec, "WeaponTip");
        Build.Child(rec, "WeaponBar");
        Build.Child(rec, "HeroBar");
        // Price and OriginalPrice each receive Money, Gem and Gold labels, six labels in all.
        foreach (string p in new string[] { "Price", "OriginalPrice" })
        {
            Transform price = Build.Child(rec, p).transform;
            foreach (string c in new string[] { "Money", "Gem", "Gold" })
                Build.Label(price, c);
        }
        Build.Child(rec, "limited time discount！");
        stats._battleStatsPanelLose = lose;

        // gift offers and dialogs
        gift = Build.Child<GiftUIControl>(t, "Gift");
        gift.title = Build.Label(gift.transform, "Title");
        gift.buyButton = Build.Child<UIButton>(gift.transform, "GiftBuy");
        gift.closeButton = Build.Child<UIButton>(gift.transform, "GiftClose");
        dialog = Build.Child<DialogUIControl>(t, "Dialog");
        dialog.buyGemsDialog = Build.Child(dialog.transform, "BuyGems", false);
        dialog.buyGemsLabel = Build.Label(dialog.buyGemsDialog.transform, "Label");

        // guide layer
        GuideUIControler guide = Build.Child<GuideUIControler>(t, "PanelGuide");
        guide.guideText = Build.Label(guide.transform, "Text");
        _guide = guide.gameObject;
    }

    /// <summary>
    /// Makes a child whose InputAxisButton feeds the named axis with the given value. Value signs
    /// are chosen by the callers, such as -1 for AttackButton1.
    /// </summary>
    private static void Axis(Transform parent, string name, string axis, float value)
    {
        InputAxisButton b = Build.Child<InputAxisButton>(parent, name);
        b.axisName = axis;
        b.value = value;
    }

    /// <summary>
    /// Public so MenuWorld can build its quest panels the same way: a QuestUI with Title, Objective
    /// and Tips labels.
    /// </summary>
    public static QuestUI QuestPanel(Transform parent, string name)
    {
        QuestUI q = Build.Child<QuestUI>(parent, name);
        q.titleLabel = Build.Label(q.transform, "Title");
        q.objectiveLabel = Build.Label(q.transform, "Objective");
        q.tipsLabel = Build.Label(q.transform, "Tips");
        return q;
    }
}
