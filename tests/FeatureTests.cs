// Mech, traps, supply soldier, zombie skills and bosses, hero skills, revive and back, each run
// through the example's start on a short script.
using System.Linq;
using UnityEngine;
using Xunit;

public class FeatureTests : GameTestBase
{
    /// <summary>
    /// Counts the transforms named name under root, root included, as returned by
    /// GetComponentsInChildren.
    /// </summary>
    private static int Count(Transform root, string name)
    {
        return root.GetComponentsInChildren<Transform>().Count(t => t.name == name);
    }

    [Fact]
    public void MechStaysLockedUntilEarned()
    {
        Harness h = new Harness();
        GameRunningData.Instance.CharactersBuyFlag.Add(60);
        BattleWorld w = h.Battle(1, "5");
        // Owning id 60 is not enough on its own: with no level cleared the mech control stays
        // hidden.
        Assert.False(w.ui.mechControl.gameObject.activeSelf);

        Harness cleared = new Harness();
        GameRunningData.Instance.CharactersBuyFlag.Add(60);
        GameRunningData.Instance.CurrLevel = 2;
        w = cleared.Battle(2, "5", "click MechButton");
        // With CurrLevel 2 the control shows, but its lock is on, and clicking it leaves a plain
        // Hero in play.
        Assert.True(w.ui.mechControl.lockObj.activeSelf);
        Assert.IsType<Hero>(BattleScene.Instance.hero);
    }

    [Fact]
    public void PlayerDrivesFiresAndLeavesTheMech()
    {
        Harness h = new Harness();
        GameRunningData.Instance.CharactersBuyFlag.Add(60);
        GameRunningData.Instance.CurrLevel = 5;
        // With CurrLevel 5 the click swaps the hero for a Mech with 3000 life and saves ShowMech
        // as true. It also hides the hero and swaps the hero UI for the mech UI.
        BattleWorld w = h.Battle(1, "40", "click MechButton");
        Assert.True(GameRunningData.LoadData("ShowMech", false));
        Mech mech = Assert.IsType<Mech>(BattleScene.Instance.hero);
        Assert.False(Hero.gameObject.activeSelf);
        Assert.True(w.ui.mechUI.activeSelf);
        Assert.False(w.ui.heroUI.activeSelf);
        Assert.Equal(3000f, mech.lifeMax);
        Zombie z = Zombies[0];
        foreach (Zombie other in Zombies.Where(one => one != z))
            other.transform.position = new Vector3(-40, 0, 0);
        z.transform.position = mech.transform.position + new Vector3(3, 0, 0);
        h.Play("20");
        // The zombie put 3 units ahead takes the mech as its target within 20 steps.
        Assert.Same(mech, z.target);
        float x = mech.transform.position.x;
        h.Play("15 Horizontal=-1");
        // Fifteen steps of Horizontal=-1 carry the mech more than 0.8 units back.
        Assert.True(mech.transform.position.x < x - 0.8f);
        h.Play("1 Horizontal=1");
        // The zombie gets 10000 life so the gunfire and the roll cannot kill it.
        z.lifeMax = z.life = 10000;
        z.transform.position = mech.transform.position + new Vector3(2, 0, 0);
        h.Play("10 Fire=-1", "20");
        Assert.True(z.life < 10000);
        float life = z.life;
        z.transform.position = mech.transform.position + new Vector3(2, 0, 0);
        h.Play("1 Roll=1");
        // One Roll takes exactly 500 life, compared to whole units. After that the battery button
        // reports it cannot roll, and a second Roll on the next step takes nothing.
        Assert.Equal(life - 500, z.life, 0);
        Assert.False(w.ui.mainBatteryButton.IsCanRoll());
        h.Play("1 Roll=1");
        Assert.Equal(life - 500, z.life, 0);

        h.Play("click MechButton");
        Assert.IsType<Hero>(BattleScene.Instance.hero);
        // Leaving the mech restores the Hero in the outMechIng state. After 20 steps that clears
        // and the hero's box collider is solid, no longer a trigger.
        Assert.True(Hero.outMechIng);
        Assert.True(w.ui.heroUI.activeSelf);
        h.Play("20");
        Assert.False(Hero.outMechIng);
        Assert.False(Hero.GetComponent<BoxCollider2D>().isTrigger);
    }

    [Fact]
    public void TrapsHitEveryoneInTheirBoxWhileActive()
    {
        Harness h = new Harness();
        GameRunningData.Instance.LevelHeroId = 3;
        h.Battle(4, "20", "60 Horizontal=1", "5");
        Trap trap = EngineHost.SceneObjects().Select(o => o.GetComponent<Trap>()).First(t => t != null && t.gameObject.activeSelf);
        // placed on the hero when he passed x 5, not at the spawner's x 0
        Assert.InRange(trap.transform.position.x, 5f, 5.2f);
        Zombie z = Zombies[0];
        z.transform.position = trap.center.position + new Vector3(0.5f, 0, 0);
        z.lifeMax = z.life = 1000;
        float hero = Hero.life;
        h.Play("31");
        // A zombie set 0.5 units right of the trap's centre, with 1000 life, loses exactly 100 per
        // trap hit. That gives 900 after 31 steps and 800 after 30 more, while the hero inside the
        // box loses life too.
        Assert.Equal(1000 - 100, z.life, 0);
        Assert.True(Hero.life < hero);
        z.transform.position = trap.center.position + new Vector3(0.5f, 0, 0);
        h.Play("30");
        Assert.Equal(1000 - 200, z.life, 0);
        h.Play("150");
        // One hundred and fifty steps later the trap is inactive.
        Assert.False(trap.gameObject.activeSelf);
    }

    [Fact]
    public void SupplySoldierWandersAndDropsLootForEachHit()
    {
        Harness h = new Harness();
        h.Battle(1, "20", "45 Horizontal=1", "60");
        // The walk and wait bring exactly one supply soldier onto the field.
        Soldier_Logistics soldier = Harness.Enemies<Soldier_Logistics>().Single();
        Vector3 at = soldier.transform.position;
        h.Play("90");
        Assert.NotEqual(at, soldier.transform.position);
        // After 90 steps it has moved, stays inside the hero's move range and is in Attacking
        // mode.
        Assert.True(Hero.moveRange.Contains(soldier.transform.position));
        Assert.Equal(ZombieAttackMode.Attacking, soldier.attackMode);
        // flame (attack type 7) does nothing to it; any other hit takes a fifth of its life
        Assert.False(soldier.TakeDamage(50, 7));
        Assert.True(soldier.TakeDamage(1, 2));
        // A hit of 1 of type 2 still takes a fifth of its life, leaving 80 from 100. Five steps
        // later two coins worth 10 are under enemiesRoot.
        Assert.Equal(80f, soldier.life, 1);
        h.Play("5");
        Assert.Equal(2, BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Loot_Gold>().Count(l => l.value == 10));
    }

    [Fact]
    public void NurseBossRunsAwayWhileCastingAndSkillsCombo()
    {
        Harness h = new Harness();
        GameRunningData.Instance.LevelHeroId = 3;
        h.Battle(51, "20", "200 Horizontal=1", "2");
        ZombieNurseBoss nurse = Harness.Enemies<ZombieNurseBoss>().Single();
        Assert.Equal(2, nurse.skills.Length);
        ZombieSkill runAway = nurse.skills.Single(s => s.id == "runAway");
        // The nurse has exactly two skills. Run-away carries one combo skill with probability 50.
        Assert.Equal(50, runAway._ComboZombieSkill.Single()._Probability);
        runAway.Cast();
        Assert.Same(runAway, nurse.castingSkill);
        float dist = Mathf.Abs(nurse.transform.position.x - Hero.transform.position.x);
        h.Play("30");
        // Casting run-away takes the nurse more than 1 unit further from the hero within 30 steps.
        // Forty steps later it is no longer the skill being cast.
        Assert.True(Mathf.Abs(nurse.transform.position.x - Hero.transform.position.x) > dist + 1f);
        h.Play("40");
        Assert.NotSame(runAway, nurse.castingSkill);
    }

    [Fact]
    public void ButcherRemainsBurstOnTheHero()
    {
        Harness h = new Harness();
        GameRunningData.Instance.LevelHeroId = 3;
        h.Battle(2, "20", "130 Horizontal=1", "2");
        Zombie butcher = Zombies.Single(z => z.id == 6);
        Place(butcher, 1f);
        float life = Hero.life;
        butcher.TakeDamage(10000, 2);
        h.Play("20");
        // The remains burst for 10% of lifeMax, cut by 1 - 0.3 / 1.3, about 0.769, so the hero
        // loses about 7.7% of lifeMax. Hero 3 wins none of it back.
        Assert.Equal(life - Hero.lifeMax * 0.1f * (1 - 5 * 0.06f / (1 + 5 * 0.06f)), Hero.life, 0);
    }

    [Fact]
    public void PassiveZombieMechSleepsUntilHit()
    {
        Harness h = new Harness();
        h.Battle(2, "20", "220 Horizontal=1", "5");
        ZombieMech zm = Harness.Enemies<ZombieMech>().Single();
        // the hero right beside it does not wake it (being hit does, as the guard's test shows)
        Place(zm, 1f);
        // Sixty steps one unit from the hero leave it Passive with its single ZombieSleep marker.
        h.Play("60");
        Assert.Equal(ZombieAttackMode.Passive, zm.attackMode);
        Assert.Equal(1, Count(zm.transform, "ZombieSleep"));
    }

    [Fact]
    public void HeroOneRegeneratesAndArmourShakeAndFlashFollowAHit()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(1, "20");
        Hero.life = 500;
        h.Play("31");
        // Hero 1 climbs from 500 to 510 over 31 steps.
        Assert.Equal(510f, Hero.life, 0);
        float life = Hero.life;
        Assert.True(Hero.TakeDamage(100));
        // A hit of 100 is cut by the same factor, about 0.769, so the hero loses about 76.92. The
        // hit also sets off the camera shake and the damage effect.
        Assert.Equal(life - 100 * (1 - 5 * 0.06f / (1 + 5 * 0.06f)), Hero.life, 2);
        Assert.True(w.camera.GetComponent<CameraShakeZoom>().IsPlaying);
        Assert.True(w.ui._damageEffect.activeSelf);
        Assert.True(Hero.Freeze(1f));
        h.Play("1");
        Assert.Equal(1, Count(Hero.transform, "Frozen"));
        Vector3 at = Hero.transform.position;
        h.Play("10 Horizontal=1");
        // Freeze(1f) succeeds and adds a Frozen child one step later. Ten steps of Horizontal=1
        // then leave the hero exactly where he was.
        Assert.Equal(at, Hero.transform.position);
    }

    [Fact]
    public void HeroTwoBurstsHeadsAndHeroThreeGrowsStrongWhenHurt()
    {
        Harness h = new Harness();
        GameRunningData.Instance.LevelHeroId = 2;
        h.Battle(1, "20");
        Assert.Equal(6, Hero.weapons[0].WeaponId);
        Zombie z = Zombies[0];
        foreach (Zombie other in Zombies.Where(one => one != z))
            other.transform.position = new Vector3(-40, 0, 0);
        z.lifeMax = z.life = 100000;
        // For up to 30 rounds the zombie is put 2 units ahead and shot for 20 steps, until it is
        // dying. Its single HeadBoom child marks the burst.
        for (int i = 0; i < 30 && !z.Dying; i++)
        {
            Place(z, 2f);
            h.Play("20 Fire=-1");
        }
        Assert.True(z.Dying);
        Assert.Equal(1, Count(z.transform, "HeadBoom"));

        Harness three = new Harness();
        GameRunningData.Instance.LevelHeroId = 3;
        three.Battle(1, "20");
        Weapon gun = Hero.currWeapon;
        float normal = gun.DamageCorrection();
        float life = Hero.life;
        Hero.TakeDamage(100);
        float normalHit = life - Hero.life;
        Hero.life = Hero.lifeMax * 0.1f;
        // At 10% life, hero 3's current gun reports 1.5 times its normal damage correction.
        Assert.Equal(normal * 1.5f, gun.DamageCorrection(), 2);
        life = Hero.life;
        Hero.TakeDamage(100);
        // The same hit of 100 now costs less life than it did at full life.
        Assert.True(life - Hero.life < normalHit);
    }

    [Fact]
    public void PaidRevivalBringsTheBomberAndRevivesTheHero()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(1, "40");
        // Payment is switched on for the revival, and the finally block switches it off again even
        // when an assertion fails.
        PGIAPManager.sharedInstance.PayForTests(true);
        try
        {
            Hero.weapons[0].AmmoBox = 1;
            Zombie near = Zombies[0];
            near.lifeMax = near.life = 100000;
            Hero.Die();
            h.Play("40", "click GiftBuy");
            // Exactly one resurrection fighter exists after GiftBuy, and it damages the zombie put
            // 1 unit from the hero within 60 steps.
            ResurrectionFighter fighter = EngineHost.SceneObjects().Select(o => o.GetComponent<ResurrectionFighter>()).Single(f => f != null);
            Assert.True(fighter.gameObject.activeSelf);
            Place(near, 1f);
            h.Play("60");
            Assert.True(near.life < 100000);
            Place(near, 1f);
            h.Play("90");
            Assert.False(fighter.gameObject.activeSelf);
            Assert.False(Hero.Dying);
            Assert.Equal(Hero.lifeMax, Hero.life);
            // Once the fighter leaves, the hero is alive at full life with 4 ammo boxes, up from
            // the 1 set before death. The next hit of 100 reports false and the zombie is dying.
            Assert.Equal(4, Hero.weapons[0].AmmoBox);
            Assert.False(Hero.TakeDamage(100));
            Assert.True(near.Dying);
            Assert.False(w.stats.gameObject.activeSelf);
        }
        finally
        {
            PGIAPManager.sharedInstance.PayForTests(false);
        }
    }

    [Fact]
    public void BackLeavesForLevelSelectAndRestoresTheFavouriteWeapon()
    {
        Harness h = new Harness();
        GameRunningData.Instance.Weapons[0].WeaponId = 1;
        h.Battle(1, "20", "click PauseButton", "click BackButton");
        Assert.Equal("Level", EngineHost.RequestedScene);
        // Going back from a level requests the Level scene and puts weapon 25 back in slot 0,
        // replacing the 1 set above.
        Assert.Equal(25, GameRunningData.Instance.Weapons[0].WeaponId);

        Harness story = new Harness();
        story.Battle(0, "20", "click PauseButton", "click BackButton");
        // Leaving story level 0 the same way requests the main menu instead.
        Assert.Equal("MainMenu", EngineHost.RequestedScene);
    }
}
