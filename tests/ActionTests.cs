// Battle actions (knife and break attack, roll, grenades, medical kit, ammo, weapon switching,
// pause), each run through the example's start on a short input script.
using System.Linq;
using UnityEngine;
using Xunit;

public class ActionTests : GameTestBase
{
    /// <summary>
    /// Level 1 with one zombie kept (tough, so it survives the blows) and the rest sent away.
    /// </summary>
    private static Zombie OneZombie(Harness h)
    {
        h.Battle(1, "40");
        Zombie z = Zombies.First(one => one.id == 1);
        foreach (Zombie other in Zombies.Where(one => one != z))
            other.transform.position = new Vector3(-40, 0, 0);
        z.lifeMax = z.life = 10000;
        Place(z, 0.9f);
        return z;
    }

    /// <summary>
    /// Reads the data for the slot the hero currently holds (Hero.weaponIndex). The tests check its
    /// WeaponType to see whether the knife or the gun is selected.
    /// </summary>
    private static WeaponData Current
    {
        get { return Hero.GetWeaponData(Hero.weaponIndex); }
    }

    [Fact]
    public void KnifeSwingsHitOncePerSwingAndStun()
    {
        Harness h = new Harness();
        GameRunningData.Instance.CurrLevel = 1;
        Zombie z = OneZombie(h);
        h.Play("1 Fire=1");
        Assert.Equal((int)WeaponType.Knife, Current.WeaponType);
        h.Play("6 Fire=1");
        // One knife blow is 30 base damage scaled by the fighting buff. For example, a buff of 0.2
        // gives 30 × 1.2 = 36, so the assertion expects a life of 9964, to one decimal place. A
        // single expected blow after six frames of held Fire shows that a swing hits only once.
        float blow = 30 * (1 + BattleScene.Instance.FightingBuff);
        Assert.Equal(10000 - blow, z.life, 1);
        // Swings again until the zombie enters Break mode, placing it again before each swing.
        // After six tries without a stun the loop gives up, and the following assertion fails.
        for (int i = 0; i < 6 && z.attackMode != ZombieAttackMode.Break; i++)
        {
            Place(z, 0.9f);
            h.Play("9 Fire=1");
        }
        Assert.Equal(ZombieAttackMode.Break, z.attackMode);
        Assert.True(BattleUIController.Instance.breakCooldown > 0);
        h.Play("2");
        Assert.True(BattleUIController.Instance.breakAttackTween2.activeSelf);
        // Over 60 one-frame steps with Fire held, keeps the highest value daoButton.styles
        // reaches. The test expects the peak to be exactly 6.
        int top = 0;
        for (int i = 0; i < 60; i++)
        {
            h.Play("1 Fire=1");
            top = Mathf.Max(top, BattleUIController.Instance.daoButton.styles);
        }
        Assert.Equal(6, top);
        h.Play("1 Fire=-1");
        Assert.Equal((int)WeaponType.Gun, Current.WeaponType);
    }

    private static Zombie Stunned(Harness h)
    {
        GameRunningData.Instance.CurrLevel = 1;
        Zombie z = OneZombie(h);
        // Stuns the zombie directly with a duration of 3. The single frame that follows lets the
        // battle code see the stun before the test acts.
        z.Break(3f);
        h.Play("1");
        return z;
    }

    [Fact]
    public void BreakButtonTapStrikesEveryStunnedZombie()
    {
        Harness h = new Harness();
        Zombie z = Stunned(h);
        // Life is lowered to 900 so that the break attack can kill the zombie, which the Dying
        // assertion below checks.
        z.lifeMax = z.life = 900;
        Zombie other = Zombies.First(one => one != z);
        Vector3 otherAt = other.transform.position;
        h.Play("tap BreakButton");
        Assert.True(BattleScene.Instance.isBreaking);
        // While the break runs the hero is expected to ignore damage: TakeDamage returns false
        // here and true again once isBreaking has ended.
        Assert.False(Hero.TakeDamage(100));
        h.Play("30");
        // The second zombie, parked far away by OneZombie, must not be moved during the break.
        Assert.Equal(otherAt, other.transform.position);
        h.Play("60");
        Assert.False(BattleScene.Instance.isBreaking);
        // After the break finishes, the BreakManager component is expected to be gone from the
        // battle scene object.
        Assert.Null(BattleScene.Instance.GetComponent<BreakManager>());
        // ten times the gun's damage over its cooldown
        Assert.True(z.Dying);
        Assert.True(Hero.TakeDamage(100));
    }

    [Fact]
    public void BreakStartsByTouchAndGunsHitStunnedZombiesThreefold()
    {
        Harness h = new Harness();
        Zombie z = Stunned(h);
        float life = z.life;
        h.Play("1 Fire=-1");
        // A gun shot is 20 base damage scaled by the fighting buff. Against a stunned zombie it is
        // expected to remove three shots' worth. For example, with no buff that is 3 × 20 = 60
        // life.
        float shot = 20 * (1 + BattleScene.Instance.FightingBuff);
        Assert.Equal(life - 3 * shot, z.life, 1);
        h.Play("touch BreakButton");
        Assert.True(BattleScene.Instance.isBreaking);
    }

    [Fact]
    public void RollMovesWithASmallerColliderAndEndsOnTheTween()
    {
        Harness h = new Harness();
        Zombie z = OneZombie(h);
        Place(z, 2f);
        BoxCollider2D box = Hero.GetComponent<BoxCollider2D>();
        Vector2 size = box.size;
        float x = Hero.transform.position.x;
        // The knife is selected before rolling, so the damage checked at the end is the roll's
        // damage while holding the knife.
        h.Play("1 Fire=1", "1 Roll=1");
        Assert.Equal(HeroState.Rolling, Hero.heroState);
        Assert.True(box.isTrigger);
        // During the roll the collider becomes a trigger with a height of 0.64. After the roll its
        // original size and solidity must come back.
        Assert.Equal(0.64f, box.size.y, 3);
        Assert.False(BattleUIController.Instance.rollButton.IsCanRoll());
        h.Play("14");
        Assert.Equal(HeroState.Other, Hero.heroState);
        // A full, unobstructed roll carries the hero 3 units along x, checked to two decimals. The
        // fence test below compares against this distance.
        Assert.Equal(x + 3f, Hero.transform.position.x, 2);
        Assert.Equal(size, box.size);
        Assert.False(box.isTrigger);
        // rolled through with the knife: roll damage of 100 per hero level, give or take 10%
        Assert.InRange(10000 - z.life, 90f, 110f);
    }

    [Fact]
    public void SolidCharacterStopsTheRoll()
    {
        Harness h = new Harness();
        h.Battle(1, "40");
        GameObject fence = new GameObject("Fence");
        fence.tag = "Fence";
        fence.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 2f);
        fence.AddComponent<Character>();
        // The fence is a solid Character 1.5 units ahead of the hero. A roll blocked by it must
        // end short of 2 units, instead of the 3 a free roll covers.
        fence.transform.position = Hero.transform.position + new Vector3(1.5f, 0.5f, 0);
        float x = Hero.transform.position.x;
        h.Play("1 Roll=1", "30");
        Assert.Equal(HeroState.Other, Hero.heroState);
        Assert.True(Hero.transform.position.x < x + 2f);
        // bumping into it also ends a knockback
        fence.transform.position = Hero.transform.position + new Vector3(-0.4f, 0.5f, 0);
        Hero.Knockback(3f);
        Assert.Equal(HeroState.KnockBacking, Hero.heroState);
        h.Play("2");
        Assert.Equal(HeroState.Other, Hero.heroState);
    }

    [Fact]
    public void GrenadeBlastsTheBoxThenOffersAPackWhenNoneLeft()
    {
        Harness h = new Harness();
        Zombie z = OneZombie(h);
        z.lifeMax = z.life = 1000;
        Place(z, 2f);
        h.Play("1 Grenades=1");
        // One throw is expected to leave 2 grenades, and the buy-item label must show the same
        // count.
        Assert.Equal(2, GameRunningData.Instance.GrenadesCount);
        Assert.Equal("2", BattleUIController.Instance.Grenades_BuyItem.countLabel.text);
        GameObject bomb = EngineHost.SceneObjects().First(o => o.GetComponent<Grenades>() != null);
        Assert.True(bomb.activeSelf);
        h.Play("16");
        // The blast is expected to deal about 600 damage: the accepted range is 580 to 620.
        Assert.InRange(1000 - z.life, 580f, 620f);
        h.Play("16");
        Assert.False(bomb.activeSelf);
        // With no grenades left, pressing Grenades opens the gift panel instead of throwing. The
        // test expects the count to still be 0 after clicking GiftBuy.
        GameRunningData.Instance.GrenadesCount = 0;
        h.Play("1 Grenades=1");
        Assert.Equal(0, GameRunningData.Instance.GrenadesCount);
        Assert.True(GiftUIControl.Instance.gameObject.activeSelf);
        h.Play("click GiftBuy");
        Assert.Equal(0, GameRunningData.Instance.GrenadesCount);
    }

    [Fact]
    public void MedicalKitHealsAndIsFreeOnStoryLevels()
    {
        Harness h = new Harness();
        h.Battle(1, "40");
        Hero.life = 100;
        h.Play("1 Medical=1");
        // Healing adds 30% of lifeMax, compared to whole units. For example, with a lifeMax of 500
        // a hero at 100 ends at 250.
        Assert.Equal(100 + Hero.lifeMax * 0.3f, Hero.life, 0);
        Assert.Equal(2, GameRunningData.Instance.MedicalCount);
        Assert.Contains(EngineHost.Sounds, s => s.StartsWith("Heal"));
        Assert.Contains(Hero.transform.GetComponentsInChildren<Transform>(), t => t.name == "AddBlood");
        GameRunningData.Instance.MedicalCount = 0;
        h.Play("20", "1 Medical=1");
        Assert.True(GiftUIControl.Instance.gameObject.activeSelf);

        Harness story = new Harness();
        story.Battle(0, "40");
        Hero.life = 100;
        story.Play("1 Medical=1");
        Assert.True(Hero.life > 100);
        // On the story level (level 0) the kit heals but the count is expected to be 3 after use,
        // so a kit is not consumed there.
        Assert.Equal(3, GameRunningData.Instance.MedicalCount);
    }

    [Fact]
    public void EmptyGunBuysAmmoOnRealLevelsAndRefillsFreeOnStoryLevels()
    {
        Harness h = new Harness();
        h.Battle(1, "40");
        Hero.weapons[0].Ammo = 0;
        Hero.weapons[0].AmmoBox = 1;
        h.Play("1 Fire=-1", "2");
        // Reloading an empty gun on a real level is expected to cost 600 / 10 = 60 gold, taking
        // 1000 down to 940.
        Assert.Equal(1000 - 600 / 10, GameRunningData.Instance.GoldSize);
        Assert.Equal(30, Hero.weapons[0].Ammo);
        Assert.Equal(4, Hero.weapons[0].AmmoBox);
        Assert.Equal("30/90", BattleUIController.Instance.AmmoText.text);
        // The refilled ammo and ammo-box counts are expected to be saved under this key as "30,4".
        Assert.Equal("30,4", PlayerPrefs.GetString("WeaponAmmo_25"));
        // 59 gold is one short of the 60 reload price. The reload must then fail, leave the clip
        // empty and open the buy-gems dialog instead.
        GameRunningData.Instance.GoldSize = 59;
        Hero.weapons[0].Ammo = 0;
        Hero.weapons[0].AmmoBox = 1;
        h.Play("15", "1 Fire=-1", "2");
        Assert.Equal(0, Hero.weapons[0].Ammo);
        Assert.True(DialogUIControl.Instance.buyGemsDialog.activeSelf);

        Harness story = new Harness();
        story.Battle(0, "40");
        Hero.weapons[0].Ammo = 0;
        Hero.weapons[0].AmmoBox = 1;
        Hero.weapons[1].Ammo = 5;
        story.Play("1 Fire=-1", "2");
        Assert.Equal(30, Hero.weapons[0].Ammo);
        Assert.Equal(5 - 1, Hero.weapons[1].Ammo);
        // On the story level the gun refills without charging any gold.
        Assert.Equal(1000, GameRunningData.Instance.GoldSize);
    }

    [Fact]
    public void ChangeWeaponReequipsTheModelAndPromptsWhenEmpty()
    {
        Harness h = new Harness();
        // Slots 1 and 2 get weapon ids 2521 and 1 before the battle starts, so the hero loads them
        // when the battle sets up.
        GameRunningData.Instance.Weapons[1] = new BattleWeapon { WeaponId = 2521 };
        GameRunningData.Instance.Weapons[2] = new BattleWeapon { WeaponId = 1 };
        h.Battle(1, "40");
        h.Play("1 Change_Weapon=1", "5");
        Assert.Equal(1, Hero.weaponIndex);
        Weapon_Hero model = Hero.weaponMount.Find("2521").GetComponent<Weapon_Hero>();
        Assert.True(model.gameObject.activeSelf);
        Assert.False(Hero.weaponMount.Find("25").gameObject.activeSelf);
        // After switching to the weapon with id 2521, the expected fire position is the third
        // entry of its firePoses, and its level1 and level2 parts must be shown.
        Assert.Same(model.firePoses[2], model.firePos);
        Assert.True(model.level1[0].activeSelf && model.level2[0].activeSelf);
        SwitchButton bar = BattleUIController.Instance._switchButton;
        Assert.Equal("猎人手枪", bar.slots[1].weaponName.text);
        Assert.Equal("M4步枪", bar.slots[2].weaponName.text);
        // An empty weapon in slot 2 should show the buy-ammo prompt when selected. The Change
        // Weapon axis is also expected to read 0 afterwards.
        Hero.weapons[2].Ammo = 0;
        Hero.weapons[2].AmmoBox = 1;
        h.Play("click Slot2", "2");
        Assert.Equal(2, Hero.weaponIndex);
        Assert.True(BattleUIController.Instance.buy_Ammo.activeSelf);
        Assert.Equal(0f, SimInput.GetAxis("Change Weapon"));
        // slot 3 holds no weapon: tapping it changes nothing
        h.Play("click Slot3", "2");
        Assert.Equal(2, Hero.weaponIndex);
    }

    [Fact]
    public void PauseStopsTimeAndShowsTheQuest()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(1, "40", "15 Horizontal=1");
        Assert.Contains(EngineHost.Sounds, s => s.StartsWith("Step"));
        // Kills one zombie directly, so the quest objective shown on pause counts one kill.
        Zombies[0].TakeDamage(1000, 2);
        h.Play("1", "click PauseButton");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(w.ui.pausePanel.gameObject.activeSelf);
        Assert.Equal("第一街区", w.ui.pausePanel._questUI.titleLabel.text);
        Assert.Equal("消灭僵尸 1/6", w.ui.pausePanel._questUI.objectiveLabel.text);
        Vector3 at = Hero.transform.position;
        // With the time scale at 0, thirty frames of holding Horizontal must leave the hero
        // exactly where it was.
        h.Play("30 Horizontal=1");
        Assert.Equal(at, Hero.transform.position);
        h.Play("click ResumeButton");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(w.ui.pausePanel.gameObject.activeSelf);
        // a later pause shows the count reached since
        Zombies[0].TakeDamage(1000, 2);
        h.Play("1", "click PauseButton");
        Assert.Equal("消灭僵尸 2/6", w.ui.pausePanel._questUI.objectiveLabel.text);
    }

    [Fact]
    public void GoPromptShowsTwoSecondsWithACooldown()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(1, "40");
        BattleGo go = w.ui.battleGo;
        go.ShowGo();
        h.Play("50");
        Assert.True(go.goObj.activeSelf);
        h.Play("20");
        Assert.False(go.goObj.activeSelf);
        // Calling ShowGo right after the prompt hides is expected to do nothing. After 180 more
        // frames a new call shows it again.
        go.ShowGo();
        Assert.False(go.goObj.activeSelf);
        h.Play("180");
        go.ShowGo();
        Assert.True(go.goObj.activeSelf);
    }

    [Fact]
    public void DamageFlashSplashesMoreBloodTheLowerTheLife()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(1, "40");
        Transform blood = w.ui._damageEffect.transform.Find("RandomBlood");
        Hero.TakeDamage(1);
        Assert.True(w.ui._damageEffect.activeSelf);
        // A hit at full life shows the damage effect but no RandomBlood splashes. After life is
        // set to 1, a small hit is expected to turn on at least three of them.
        Assert.Equal(0, blood.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        h.Play("40");
        Hero.life = 1;
        Hero.TakeDamage(0.1f);
        Assert.True(blood.Cast<Transform>().Count(t => t.gameObject.activeSelf) >= 3);
    }
}
