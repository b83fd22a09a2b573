// Registers the prefabs the game borrows by resource path, the way the engine's prefab assets
// would hold them: components, looked-up children and the animators' clip events. Paths that
// only hold art are left to Resources' blank placeholders.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registers every prefab the game looks up, building each one in code and passing it to
/// EngineHost.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Layer 0 is Unity's default layer. The others separate heroes, zombies and each side's
    /// bullets for the collision matrix below.
    /// </summary>
    public const int DefaultLayer = 0, HeroLayer = 9, ZombieLayer = 11, HeroBulletLayer = 8, ZombieBulletLayer = 10;

    public static void RegisterAll()
    {
        // the engine's layer matrix: bullets meet only their targets' layers
        Physics2D.IgnoreLayerCollision(HeroBulletLayer, HeroBulletLayer, true);
        // Hero bullets skip each other, heroes, layer 0 and zombie bullets, so only zombies
        // remain. Zombie bullets likewise skip each other, zombies and layer 0, so they still hit
        // heroes. Pairs not listed keep colliding.
        Physics2D.IgnoreLayerCollision(HeroBulletLayer, HeroLayer, true);
        Physics2D.IgnoreLayerCollision(HeroBulletLayer, DefaultLayer, true);
        Physics2D.IgnoreLayerCollision(HeroBulletLayer, ZombieBulletLayer, true);
        Physics2D.IgnoreLayerCollision(ZombieBulletLayer, ZombieBulletLayer, true);
        Physics2D.IgnoreLayerCollision(ZombieBulletLayer, ZombieLayer, true);
        Physics2D.IgnoreLayerCollision(ZombieBulletLayer, DefaultLayer, true);

        // Gold and gem are registered first, before any zombie prefab that loads them as loot is
        // built.
        Register(PoolManager.GoldFilePath, name => LootPrefab<Loot_Gold>(name));
        Register("Prefab/Loot/Gem", name => LootPrefab<Loot_Gem>(name));
        foreach (HeroData h in DataManager.Heroes.Objects)
            Register(h.PrefabPath, HeroPrefab);
        foreach (MechData m in DataManager.Mechs.Objects)
            Register(m.PrefabPath, MechPrefab);
        foreach (WeaponData w in DataManager.Weapons.Objects)
        {
            WeaponData data = w;
            // Register calls the factory at once, so each lambda runs with the row from its own
            // iteration.
            Register(w.PrefabPath, name => WeaponPrefab(name, data));
            if (!string.IsNullOrEmpty(w.BulletLinePrefab))
                Register(w.BulletLinePrefab, name => OnceEffect(name, "", 0.2f));
        }
        Register("Prefab/Bullet/Bullet1", name => BulletPrefab<Bullet>(name, HeroBulletLayer));
        Register("Prefab/Bullet/BulletGroup1", BulletGroupPrefab);
        foreach (ZombieData z in DataManager.Zombies.Objects)
        {
            if (!string.IsNullOrEmpty(z.BulletPath))
                Register(z.BulletPath, name => BulletPrefab<ZombieBullet>(name, ZombieBulletLayer));
        }
        // Spawners for level ids -1 through 100 are scanned, 102 lists in all. A path already
        // registered keeps its first prefab.
        for (int levelId = -1; levelId <= 100; levelId++)
        {
            foreach (LevelSpawnerData s in DataManager.GetLevelSpawners(levelId).Objects)
            {
                LevelSpawnerData data = s;
                // Spawner rows with zombie id 50 are traps, not zombies.
                Register(s.PrefabPath, name => data.ZombieId == 50 ? TrapPrefab(name) : ZombiePrefab(name, data.ZombieId));
            }
        }
        foreach (ZombieSkillData s in DataManager.ZombieSkills.Objects)
        {
            ZombieSkillData data = s;
            Register(s.PrefabPath, name => SkillPrefab(name, data));
        }
        Register("Prefab/Remains/Blood1", name => RemainsPrefab<ZombieBlood>(name));
        Register("Prefab/Remains/ButcherBoom", name => RemainsPrefab<ButcherBoom>(name));
        Register(PoolManager.BombAnimFilePath, GrenadePrefab);
        // AddComponent returns the component, so .gameObject hands back the prefab object.
        Register(PoolManager.ResurrectionFighterFilePath, name => Asset(name).AddComponent<ResurrectionFighter>().gameObject);
        Register(DamageText.TextPath, name => OnceEffect(name, "Label", 0.5f));
        Register(DamageText.BreakTextPath, name => OnceEffect(name, "Label", 0.5f));
        Register(DamageOuch.OuchPath, name => OnceEffect(name, "", 0.5f));
    }

    /// <summary>
    /// Records the paths registered so far. The first factory for a path wins, and the record lasts
    /// across RegisterAll calls until Forget clears it.
    /// </summary>
    private static HashSet<string> _done = new HashSet<string>();

    private static void Register(string path, System.Func<string, GameObject> make)
    {
        // Null or empty paths are skipped. HashSet.Add returns false for a repeat, so that factory
        // is never called and no extra object is built.
        if (string.IsNullOrEmpty(path) || !_done.Add(path))
            return;
        EngineHost.RegisterPrefab(path, make(path));
    }

    public static void Forget()
    {
        // Clears only this record, so the next RegisterAll builds and registers every path again.
        _done.Clear();
    }

    private static GameObject Asset(string path)
    {
        // Names the object after the last path segment: "Prefab/Loot/Gem" gives "Gem". A path with
        // no slash gives LastIndexOf -1, so the whole string is used.
        return EngineHost.NewPrefab(path.Substring(path.LastIndexOf('/') + 1));
    }

    private static Animator Anim(GameObject go)
    {
        return go.AddComponent<Animator>();
    }

    /// <summary>
    /// Gives the object a Body child holding a Sprite renderer; callers use the returned Body as
    /// bodyRoot.
    /// </summary>
    private static Transform Body(GameObject go)
    {
        Transform body = Build.Child(go.transform, "Body").transform;
        Build.Child<SpriteRenderer>(body, "Sprite");
        return body;
    }

    private static GameObject HeroPrefab(string name)
    {
        GameObject go = Asset(name);
        go.layer = HeroLayer;
        Hero hero = go.AddComponent<Hero>();
        // A 0.6 by 1.6 box centred 0.8 up puts its bottom edge at 0.8 - 0.8 = 0, at the hero's
        // feet.
        Build.Box(go, 0.6f, 1.6f, 0, 0.8f, false);
        hero.bodyRoot = Body(go);
        hero.weaponMount = Build.Child(hero.bodyRoot, "WeaponMount").transform;
        hero.hitEffectPos = Build.Child(go.transform, "HitEffectPos").transform;
        hero.colliderBorder = new Vector2(0.3f, 0.2f);
        // the blade's hit box swings with the hero's body
        GameObject blade = Build.Child(hero.bodyRoot, "Blade", false);
        blade.layer = HeroLayer;
        // The blade box is a 1.2 unit trigger square, centred 0.6 ahead and 0.8 up.
        Build.Box(blade, 1.2f, 1.2f, 0.6f, 0.8f, true);
        blade.AddComponent<Weapon_Collider>().hero = hero;
        // Two roll tweens, 0.4 and 0.3 seconds long, start disabled, and both call OnFinishRoll
        // when they finish.
        hero.rollTwps = new TweenPosition[2];
        for (int i = 0; i < 2; i++)
        {
            TweenPosition tp = go.AddComponent<TweenPosition>();
            tp.duration = i == 0 ? 0.4f : 0.3f;
            tp.enabled = false;
            tp.onFinished.Add(new EventDelegate(hero.OnFinishRoll));
            hero.rollTwps[i] = tp;
        }
        // footsteps come from the walk clip
        go.AddComponent<AnimationAudio>().soundFilePath = new string[] { "Sound/Hero/Step" };
        Animator a = Anim(go);
        a.AddEvent("moving", true, 0.25f, "OnPlaySound", 0);
        a.AddEvent("dying", true, 0.8f, "OnDead");
        a.AddEvent("outMech", true, 0.5f, "OnFinishOutMech");
        // the roll clip ends the roll even when something stopped its tween
        a.AddEvent("rolling", true, 0.5f, "OnFinishRoll");
        // Dao styles 1 to 6 each switch Blade off at 0 and on at 0.05. Style 0 only switches it
        // off.
        for (int style = 1; style <= 6; style++)
        {
            a.AddActivation("Dao", style, 0f, "Blade", false);
            a.AddActivation("Dao", style, 0.05f, "Blade", true);
        }
        a.AddActivation("Dao", 0, 0f, "Blade", false);
        return go;
    }

    private static GameObject MechPrefab(string name)
    {
        GameObject go = Asset(name);
        go.layer = HeroLayer;
        Mech mech = go.AddComponent<Mech>();
        // Like the hero's box, its bottom sits at the origin: center 1 minus half of 2.
        Build.Box(go, 1.2f, 2f, 0, 1f, false);
        mech.bodyRoot = Body(go);
        mech.weaponMount = Build.Child(mech.bodyRoot, "WeaponMount").transform;
        mech.colliderBorder = new Vector2(0.6f, 0.3f);
        Anim(go).AddEvent("dying", true, 0.5f, "OnDead");
        return go;
    }

    private static GameObject WeaponPrefab(string name, WeaponData data)
    {
        GameObject go = Asset(name);
        Weapon weapon;
        // The knife check runs before the id check, so a knife with id 90 would still become a
        // dagger.
        if (data.WeaponType == (int)WeaponType.Knife)
            weapon = go.AddComponent<Weapon_Dagger>();
        else if (data.Id == 90)
            weapon = go.AddComponent<Weapon_Mech>();
        else
            weapon = go.AddComponent<Weapon_Hero>();
        weapon.firePos = Build.Child(go.transform, "FirePos").transform;
        weapon.firePos.localPosition = new Vector3(0.8f, 0.5f, 0);
        // Only Weapon_Hero gets the three fire positions, the first being firePos. FirePos2 and
        // FirePos3 stay at the weapon's origin.
        Weapon_Hero wh = weapon as Weapon_Hero;
        if (wh != null)
        {
            wh.firePoses = new Transform[] { weapon.firePos, Build.Child(go.transform, "FirePos2").transform, Build.Child(go.transform, "FirePos3").transform };
            wh.level1 = new GameObject[] { Build.Child(go.transform, "Level1Parts") };
            wh.level2 = new GameObject[] { Build.Child(go.transform, "Level2Parts") };
        }
        return go;
    }

    /// <summary>
    /// A small 0.2 by 0.1 trigger, destroyed on hit, placed on the layer the caller passes. Only
    /// zombie bullets turn toward their target.
    /// </summary>
    private static GameObject BulletPrefab<T>(string name, int layer) where T : Bullet
    {
        GameObject go = Asset(name);
        go.layer = layer;
        T bullet = go.AddComponent<T>();
        Build.Box(go, 0.2f, 0.1f, 0, 0, true);
        bullet.destroyOnHit = true;
        bullet._pivot = new Transform[] { Build.Child(go.transform, "Pivot").transform };
        ZombieBullet zb = bullet as ZombieBullet;
        if (zb != null)
            zb.OrientationTarget = true;
        return go;
    }

    private static GameObject BulletGroupPrefab(string name)
    {
        GameObject go = Asset(name);
        go.layer = HeroBulletLayer;
        Bullet_Group group = go.AddComponent<Bullet_Group>();
        Build.Box(go, 0.2f, 0.1f, 0, 0, true);
        group._pivot = new Transform[] { Build.Child(go.transform, "Pivot").transform };
        group.bulletGroup = new AngleBulletGroup[3];
        for (int i = 0; i < 3; i++)
            group.bulletGroup[i] = new AngleBulletGroup { bulletFilePath = "Prefab/Bullet/Bullet1", angle = (i - 1) * 10f };
        return go;
    }

    private static GameObject ZombiePrefab(string name, int zombieId)
    {
        GameObject go = Asset(name);
        go.layer = ZombieLayer;
        Zombie z;
        // Ids 4, 7 and 16 get their own subclasses; every other id is a plain Zombie.
        switch (zombieId)
        {
            case 4: z = go.AddComponent<ZombieNurseBoss>(); break;
            case 7: z = go.AddComponent<Soldier_Logistics>(); break;
            case 16: z = go.AddComponent<ZombieMech>(); break;
            default: z = go.AddComponent<Zombie>(); break;
        }
        Build.Box(go, 0.6f, 1.6f, 0, 0.8f, false);
        z.bodyRoot = Body(go);
        Build.Child(z.bodyRoot, "Armor");
        // Runs after Body and Armor exist; passing true also collects renderers on inactive
        // children.
        z.damageTintParts = z.bodyRoot.GetComponentsInChildren<SpriteRenderer>(true);
        z.hitEffectPos = Build.Child(go.transform, "HitEffectPos").transform;
        z.skillRoot = Build.Child(go.transform, "SkillRoot").transform;
        z.bulletTransform = Build.Child(z.bodyRoot, "BulletPos").transform;
        z.bulletTransform.localPosition = new Vector3(-0.5f, 0.9f, 0);
        z.colliderBorder = new Vector2(0.3f, 0.2f);
        LifeBar bar = Build.Child<LifeBar>(go.transform, "LifeBar");
        bar.slider = Build.Slider(bar.transform, "Slider");
        z.lifeBar = bar;
        z.lootUnits.Add(new LootUnit { lootObj = Resources.Load(PoolManager.GoldFilePath) as GameObject, lootCount = 1 });
        // Id 1 wanders with probability 0.05, 2 is active, 6 guards, 16 is passive, and all others
        // attack.
        switch (zombieId)
        {
            case 1: z.attackMode = ZombieAttackMode.Free; z.wanderingProbability = 0.05f; break;
            case 2: z.attackMode = ZombieAttackMode.Active; break;
            case 6: z.attackMode = ZombieAttackMode.Guard; break;
            case 16: z.attackMode = ZombieAttackMode.Passive; break;
            default: z.attackMode = ZombieAttackMode.Attacking; break;
        }
        // Ids 3 and 4 set the first loot unit's value from the zombie table and add one gem worth
        // 2.
        if (zombieId == 3 || zombieId == 4)
        {
            // a boss asset's coin carries the table's gold itself, beside its gem
            z.lootUnits[0].lootValue = DataManager.Zombies.GetObject(zombieId).Gold;
            z.lootUnits.Add(new LootUnit { lootObj = Resources.Load("Prefab/Loot/Gem") as GameObject, lootCount = 1, lootValue = 2 });
        }
        // Only id 7 builds a Soldier_Logistics: it drops two gold worth 10 on damage and wanders
        // with probability 0.2.
        Soldier_Logistics soldier = z as Soldier_Logistics;
        if (soldier != null)
        {
            soldier.damageLootPrefabPath = PoolManager.GoldFilePath;
            soldier.damageLootValue = 10;
            soldier.damageLootCount = 2;
            soldier.wanderingProbability = 0.2f;
        }
        Animator a = Anim(go);
        a.AddEvent("attack", true, 0.3f, "OnAttack");
        a.AddEvent("attacking", true, 0.3f, "OnAttack");
        a.AddEvent("dying", true, 0.5f, "OnDead");
        return go;
    }

    /// <summary>
    /// The trap's events run in time order: first sound at 0.1, attack window from 0.5 to 5 (4.5
    /// seconds), death at 5.5.
    /// </summary>
    private static GameObject TrapPrefab(string name)
    {
        GameObject go = Asset(name);
        Trap trap = go.AddComponent<Trap>();
        trap.id = 50;
        trap.maxPosY = 0.5f;
        trap.center = Build.Child(go.transform, "Center").transform;
        Animator a = Anim(go);
        trap.animator = a;
        a.AddEvent(null, null, 0.1f, "OnFirstSound");
        a.AddEvent(null, null, 0.5f, "OnCanAttack");
        a.AddEvent(null, null, 5f, "OnStopAttack");
        a.AddEvent(null, null, 5.5f, "OnDead");
        return go;
    }

    private static GameObject SkillPrefab(string name, ZombieSkillData data)
    {
        GameObject go = Asset(name);
        ZombieSkill skill = go.AddComponent<ZombieSkill>();
        // A path ending in "RunAway" gives a 4 second interval and 2 second cast; any other gives
        // roar, with 0 interval and 1 second cast.
        bool runAway = name.EndsWith("RunAway");
        skill.id = runAway ? "runAway" : "roar";
        skill.interval = runAway ? 4f : 0f;
        skill.castTime = runAway ? 2f : 1f;
        return go;
    }

    private static GameObject LootPrefab<T>(string name) where T : Loot
    {
        GameObject go = Asset(name);
        T loot = go.AddComponent<T>();
        // Keeps its own resource path and picks up within 1.5 units.
        loot.resourcePath = name;
        loot.pickUpSound = "Sound/PickUp";
        loot.attachDistance = 1.5f;
        loot.showObj = Build.Child(go.transform, "Show");
        return go;
    }

    private static GameObject RemainsPrefab<T>(string name) where T : ZombieBlood
    {
        GameObject go = Asset(name);
        T remains = go.AddComponent<T>();
        Build.Child(go.transform, "A");
        Build.Child(go.transform, "B");
        Animator a = Anim(go);
        // ButcherBoom derives from ZombieBlood, so it shares this builder and also gets an attack
        // event at 0.5, before the shared destroy at 1.
        ButcherBoom boom = remains as ButcherBoom;
        if (boom != null)
        {
            boom.attackRangeX = 1.5f;
            boom.attackRangeY = 1f;
            boom.GreenDamageScale = 0.1f;
            a.AddEvent("play", true, 0.5f, "OnAttack");
        }
        a.AddEvent("play", true, 1f, "OnMyDestroy");
        return go;
    }

    private static GameObject GrenadePrefab(string name)
    {
        GameObject go = Asset(name);
        Grenades g = go.AddComponent<Grenades>();
        g.m_Center = Build.Child(go.transform, "Center").transform;
        // The grenade's center sits 2 units along x from its origin.
        g.m_Center.localPosition = new Vector3(2f, 0, 0);
        return go;
    }

    private static GameObject OnceEffect(string name, string label, float time)
    {
        GameObject go = Asset(name);
        go.AddComponent<PlayOnceAnimation>().playTime = time;
        // An empty label string means no label child is made.
        if (label != "")
            Build.Label(go.transform, label);
        return go;
    }
}
