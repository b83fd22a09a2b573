// Zombies, loot, quests and completion, results and hero death, each run through the example's
// start on a short input script.
using System.Linq;
using DataDict;
using UnityEngine;
using Xunit;

public class BattleFlowTests : GameTestBase
{
    /// <summary>
    /// Counts scene objects whose name matches exactly and that are active in the hierarchy. An
    /// object that is switched off, or whose parent is, is left out, so a bullet, blood splash or
    /// coin that has been hidden stops counting.
    /// </summary>
    private static int Count(string name)
    {
        return EngineHost.SceneObjects().Count(o => o.name == name && o.activeInHierarchy);
    }

    [Fact]
    public void ZombiesWakeChaseAttackAndSleep()
    {
        Harness h = new Harness();
        // hero 3 does not regenerate, so every hit shows
        GameRunningData.Instance.LevelHeroId = 3;
        // The settings above are written after the Harness is built and before Battle starts the
        // level, so the level reads them. A later Harness in one method has to set them again.
        h.Battle(2, "20");
        Zombie walker = Zombies[0];
        Assert.Equal(ZombieAttackMode.Free, walker.attackMode);
        // Place moves a zombie along x relative to the hero. Here it is 3 units ahead, and 10
        // steps later the zombie has switched from Free to Attacking.
        Place(walker, 3);
        h.Play("10");
        Assert.Equal(ZombieAttackMode.Attacking, walker.attackMode);
        h.Play("60");
        Assert.True(Hero.life < Hero.lifeMax);
        // After 60 more steps the zombie has closed to within 1.2 units and landed a hit. The
        // hero's life stays below its maximum because hero 3 does not win it back.
        Assert.True(Mathf.Abs(walker.transform.position.x - Hero.transform.position.x) < 1.2f);

        // the guard (butcher) sleeps while the hero is out of its view and wakes when hit
        walker.Die();
        // The idle run, the 130 steps of Horizontal=1 and the short pause bring the hero far
        // enough along that the level's zombie with id 6 exists for the First below.
        h.Play("30", "130 Horizontal=1", "2");
        Zombie guard = Zombies.First(z => z.id == 6);
        Assert.Equal(ZombieAttackMode.Guard, guard.attackMode);
        // While the zombie is in Guard mode, exactly one child named ZombieSleep marks it. After a
        // single hit of 10 the mode is Attacking and the marker is gone.
        Assert.Equal(1, guard.transform.GetComponentsInChildren<Transform>().Count(t => t.name == "ZombieSleep"));
        guard.TakeDamage(10, 2);
        Assert.Equal(ZombieAttackMode.Attacking, guard.attackMode);
        Assert.Equal(0, guard.transform.GetComponentsInChildren<Transform>().Count(t => t.name == "ZombieSleep"));
    }

    [Fact]
    public void RangedZombieShootsTheHero()
    {
        Harness h = new Harness();
        GameRunningData.Instance.LevelHeroId = 3;
        h.Battle(1, "40");
        Zombie spitter = Zombies.First(z => z.id == 2);
        // Every other zombie is moved to x -40, so only the spitter can hurt the hero in the runs
        // that follow.
        foreach (Zombie z in Zombies.Where(z => z != spitter))
            z.transform.position = new Vector3(-40, 0, 0);
        Place(spitter, 4);
        h.Play("20");
        // After 20 steps exactly one ZombieBullet1 is in flight and the hero is still untouched.
        // After 25 more the bullet is gone and the hero has lost life.
        Assert.Equal(1, Count("ZombieBullet1"));
        Assert.Equal(Hero.lifeMax, Hero.life);
        h.Play("25");
        Assert.Equal(0, Count("ZombieBullet1"));
        Assert.True(Hero.life < Hero.lifeMax);
        // The spitter keeps its 4-unit gap, compared to 2 decimals, so it fired without walking
        // in.
        Assert.Equal(4f, spitter.transform.position.x - Hero.transform.position.x, 2);
    }

    [Fact]
    public void DamageTintsArmourFallsAndDeathLeavesRemainsAndGold()
    {
        Harness h = new Harness();
        // A saved task with taskId 2 is the one whose progress the kill of z1 raises to 1.
        TaskControler.SaveTask(new Task { taskId = 2 });
        h.Battle(3, "40", "400 Horizontal=1");
        Zombie boss = Zombies.First(z => z.id == 3);
        Assert.True(boss.armorGameObject.activeSelf);
        // A single hit of 60% of lifeMax switches the boss's armour object off and turns the first
        // tint part away from white. Ten steps later the tint is white again.
        boss.TakeDamage(boss.lifeMax * 0.6f, 2);
        Assert.NotEqual(Color.white, boss.damageTintParts[0].color);
        Assert.False(boss.armorGameObject.activeSelf);
        h.Play("10");
        Assert.Equal(Color.white, boss.damageTintParts[0].color);

        Zombie z1 = Zombies.First(z => z.id == 1);
        Place(z1, 6);
        // The kill counter is read first so the assertion checks a rise of exactly one, whatever
        // earlier code counted.
        int kills = GameRunningData.Instance.AchievementKill;
        z1.TakeDamage(1000, 2);
        // One step is enough for the kill counter, the task progress and the combo to each rise by
        // one. Blood and gold need the 20 steps after that, and the body is inactive after another
        // 20.
        h.Play("1");
        Assert.Equal(kills + 1, GameRunningData.Instance.AchievementKill);
        Assert.Equal(1, TaskControler.LoadTask().progress);
        Assert.Equal(1, BattleUIController.Instance.combo.count);
        h.Play("20");
        Assert.True(Count("Blood1") >= 1);
        Assert.True(Count("Gold") >= 1);
        h.Play("20");
        Assert.False(z1.gameObject.activeSelf);
    }

    [Fact]
    public void FiveQuickKillsSlowTime()
    {
        Harness h = new Harness();
        h.Battle(4, "40", "150");
        Zombie[] z = Zombies;
        Assert.True(z.Length >= 5);
        // All five zombies die within the same step. One step later the time scale is 0.2,
        // compared to 3 decimals, and the combo is 5. After 150 more steps it is back to 1.
        foreach (Zombie one in z.Take(5))
            one.TakeDamage(10000, 2);
        h.Play("1");
        Assert.Equal(0.2f, Time.timeScale, 3);
        Assert.Equal(5, BattleUIController.Instance.combo.count);
        h.Play("150");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LootIsPulledToTheHeroOrFliesToTheIcon()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(1, "40");
        Zombie near = Zombies[0];
        Zombie far = Zombies[1];
        Place(near, 1);
        // The near zombie is 1 unit from the hero and the far one is 6. After 60 steps only the
        // near one's data Gold has been collected.
        Place(far, 6);
        int gold = GameRunningData.Instance.GoldSize;
        near.TakeDamage(1000, 2);
        far.TakeDamage(1000, 2);
        h.Play("60");
        int nearGold = DataManager.Zombies.GetObject(near.id).Gold;
        Assert.Equal(gold + nearGold, GameRunningData.Instance.GoldSize);
        // Both GoldSize and the icon label rise by exactly the near zombie's Gold. For example,
        // 1000 held plus 15 dropped gives 1015 and the text "1015".
        Assert.Equal((gold + nearGold).ToString(), w.ui.priceIcon.goldLabel.text);
        // GetGoldInScreen sends the gold still on screen to the icon, so 30 steps later the far
        // zombie's Gold has been added as well.
        BattleScene.Instance.GetGoldInScreen();
        h.Play("30");
        Assert.Equal(gold + nearGold + DataManager.Zombies.GetObject(far.id).Gold, GameRunningData.Instance.GoldSize);
    }

    [Fact]
    public void KillStagesWidenTheMapAndTheQuestShowsThePlane()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(1, "40");
        CameraFollower follower = w.camera.GetComponent<CameraFollower>();
        Assert.Equal(new Vector2(0, 20), follower.rangeX);
        // Each pass kills the first live zombie, if there is one, and plays one step. The
        // objective counter therefore rises one kill at a time, and an empty field just waits for
        // spawns.
        while (BattleScene.Instance.quest.objectives.counter < 3)
        {
            if (Zombies.Length > 0)
                Zombies[0].TakeDamage(1000, 2);
            h.Play("1");
        }
        Assert.Equal(1, BattleScene.Instance.currHeroStage);
        Assert.True(BattleScene.Instance.isLastStage);
        // Reaching 3 kills moves the hero to stage 1, which is the last stage. The camera range
        // widens from 0..20 to 20..40 and the go sign shows, while the plane stays hidden until
        // the quest is done.
        Assert.Equal(new Vector2(20, 40), follower.rangeX);
        Assert.True(w.ui.battleGo.goObj.activeSelf);
        Assert.False(w.plane.activeSelf);
        h.Play("200 Horizontal=1");
        // After the hero walks into the wider range, every live zombie is killed each round until
        // the counter reaches 6. Five further steps finish the quest and show the plane.
        while (BattleScene.Instance.quest.objectives.counter < 6)
        {
            foreach (Zombie z in Zombies)
                z.TakeDamage(1000, 2);
            h.Play("30");
        }
        h.Play("5");
        Assert.True(BattleScene.Instance.quest.isFinished);
        Assert.True(w.plane.activeSelf);
    }

    [Fact]
    public void EscapeBoardsThePlaneWhichBombsTheRemainingZombies()
    {
        Harness h = new Harness();
        // On level 2 the plane is already showing after the walk, while the quest is still open.
        BattleWorld w = h.Battle(2, "20", "400 Horizontal=1");
        Assert.True(w.plane.activeSelf);
        Assert.False(BattleScene.Instance.quest.isFinished);
        Zombie left = Zombies[0];
        Place(left, -2);
        // Moving the plane onto the hero boards it. Within 2 steps the quest is finished, the
        // level is complete and the hero is hidden, while the zombie left 2 units behind is still
        // alive for the bomb.
        w.plane.transform.position = Hero.transform.position;
        h.Play("2");
        Assert.True(BattleScene.Instance.quest.isFinished);
        Assert.True(BattleScene.Instance.isComplete);
        Assert.False(Hero.gameObject.activeSelf);
        // Fifty steps later the atomic bomb shows. After 60 more the zombie behind the hero is
        // dying or gone, the stats panel is up and the result is stored as a win.
        h.Play("50");
        Assert.True(w.atomicBomb.activeSelf);
        h.Play("60");
        Assert.True(left.Dying || !left.gameObject.activeSelf);
        Assert.True(w.stats.gameObject.activeSelf);
        Assert.True(GameRunningData.Instance.LastResult);
    }

    [Fact]
    public void BossLevelWarnsShowsTheBossBarAndEndsWithTheBoss()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(3, "20", "200 Horizontal=1");
        Zombie boss = Zombies.First(z => z.id == 3);
        // Assert.Same shows that the boss's life bar is the UI's boss bar object itself, not a
        // copy.
        Assert.Same(w.ui._bossBlood, boss.lifeBar);
        Assert.True(w.ui._bossBlood.gameObject.activeSelf);
        Assert.True(w.ui._warning.banner.activeSelf);
        Assert.Equal("x4", w.ui._bossBlood.splitLabel.text);
        boss.TakeDamage(boss.lifeMax * 0.3f, 2);
        // The split label counts life quarters: x4 at full life, and a hit of 30% of lifeMax
        // crosses the first 25% mark, giving x3.
        Assert.Equal("x3", w.ui._bossBlood.splitLabel.text);
        Zombie minion = Zombies.First(z => z.id == 1);
        boss.TakeDamage(boss.lifeMax, 2);
        h.Play("3");
        // A hit of a full lifeMax kills the boss. Three steps later a coin worth 100 is active,
        // the quest is finished, the minion with id 1 is dying or gone, and the plane shows.
        Assert.Contains(EngineHost.SceneObjects(), o => o.activeInHierarchy && o.GetComponent<Loot_Gold>() != null && o.GetComponent<Loot_Gold>().value == 100);
        Assert.True(BattleScene.Instance.quest.isFinished);
        Assert.True(minion.Dying || !minion.gameObject.activeSelf);
        Assert.True(w.plane.activeSelf);
    }

    [Fact]
    public void SurvivingTheTimeFinishesTheQuest()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(4, "1");
        // With 100000 life the zombies cannot end the run. After 1 + 580 = 581 steps the quest is
        // open, and by 611 it is finished, so the time limit falls between the two.
        Hero.lifeMax = Hero.life = 100000;
        h.Play("580");
        Assert.False(BattleScene.Instance.quest.isFinished);
        h.Play("30");
        Assert.True(BattleScene.Instance.quest.isFinished);
        Assert.True(w.plane.activeSelf);
    }

    /// <summary>
    /// Finishes level 1 through its own quest and plane, ready for the results.
    /// </summary>
    private static BattleWorld WinLevelOne(Harness h)
    {
        // Each round puts every live zombie 3 units ahead, kills it and walks right for 30 steps,
        // until the quest is finished. The hero then boards the plane and waits 120 steps for the
        // results.
        BattleWorld w = h.Battle(1, "20");
        while (!BattleScene.Instance.quest.isFinished)
        {
            foreach (Zombie z in Zombies)
            {
                Place(z, 3);
                z.TakeDamage(1000, 2);
            }
            h.Play("30 Horizontal=1");
        }
        w.plane.transform.position = Hero.transform.position;
        h.Play("120");
        return w;
    }

    [Fact]
    public void WinGrantsAndSavesTheRewardsAndContinues()
    {
        Harness h = new Harness();
        BattleWorld w = WinLevelOne(h);
        BattleStatsPanelWin win = w.stats._battleStatsPanelWin;
        Assert.True(win.gameObject.activeSelf);
        int score = GameRunningData.Instance.LevelScore[1];
        LevelRewardData reward = DataManager.LevelRewads.Objects.First(r => r.LevelId == 1 && r.Score == score);
        Assert.Equal(1, GameRunningData.Instance.CurrLevel);
        Assert.Equal(1, GameRunningData.Instance.DailyTask[8]);
        // LevelScore[1] runs from 0 to 3 and picks C, B, A or S, so a score of 3 must show the S
        // icon. The reward row is the one matching level 1 and that score.
        Assert.True(win.scoreIcons.Find(new[] { "C", "B", "A", "S" }[score]).gameObject.activeSelf);
        int heroFragments = FragmentUtils.GetHeroFragment(2);
        // Hero 2 fragments equal the reward amount only when the loot panel shows the hero label,
        // and are 0 otherwise.
        Assert.Equal(win.lootFragmentUI.heroLabel.gameObject.activeSelf ? reward.LootHeroFragmentAmount : 0, heroFragments);
        h.Play("90");
        // the score icons' clip event reaches the panel through AnimationEventTrigger
        Assert.Contains(EngineHost.Sounds, snd => snd.StartsWith("Play@"));
        LevelRewardData reward0 = DataManager.LevelRewads.Objects.First(r => r.LevelId == 1 && r.Score == 0);
        // The coin label shows the score-0 gold alone, and for a higher score adds a plus and the
        // difference. For example, 100 and 160 at score 2 read "100+60".
        Assert.Equal(reward0.Gold + (score > 0 ? "+" + (reward.Gold - reward0.Gold) : ""), win.coinLabel.text);
        h.Play("click GiftClose", "240", "click Continue");
        Assert.Equal("Level", EngineHost.RequestedScene);
        int gold = GameRunningData.Instance.GoldSize;
        int gems = GameRunningData.Instance.GemSize;
        // Restart keeps the gold and gems, so the win wrote them to saved data.
        h.session.Restart();
        Assert.Equal(gold, GameRunningData.Instance.GoldSize);
        Assert.Equal(gems, GameRunningData.Instance.GemSize);

        // a replay grants gold again but no gems; with the character pack and every packed weapon
        // owned no pack opens, and the end slot follows, also for a hero the player does not own
        GameRunningData.Instance.CharactersBuyFlag.Add(2);
        GameRunningData.Instance.WeaponsBuyFlag.AddRange(new[] { 6, 8 });
        BattleWorld again = WinLevelOne(h);
        Assert.Equal(gems, GameRunningData.Instance.GemSize);
        Assert.True(GameRunningData.Instance.GoldSize > gold);
        h.Play("90");
        Assert.True(again.stats._battleStatsPanelWin.endSlot.gameObject.activeSelf);
        h.session.Restart();
        GameRunningData.Instance.LevelHeroId = 3;
        again = WinLevelOne(h);
        h.Play("90");
        Assert.True(again.stats._battleStatsPanelWin.endSlot.gameObject.activeSelf);
    }

    [Fact]
    public void HeroDeathOffersARevivalThenTheLossRecommendsABuy()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(1, "40");
        Hero.life = 1;
        Place(Zombies[0], 0.5f);
        h.Play("90");
        Assert.True(Hero.Dying);
        Assert.True(w.gift.gameObject.activeSelf);
        Assert.Equal("FUHUO", w.gift.title.text);
        // No payment is switched on here (the FeatureTests revival turns it on with PayForTests),
        // so clicking GiftBuy ends in the loss panel with a stored loss.
        h.Play("click GiftBuy", "5");
        Assert.False(w.gift.gameObject.activeSelf);
        Assert.True(w.stats._battleStatsPanelLose.gameObject.activeSelf);
        Assert.False(GameRunningData.Instance.LastResult);
        BattleStatsPanelLose lose = w.stats._battleStatsPanelLose;
        Assert.True(lose.recommend.activeSelf);
        Transform price = lose.recommend.transform.Find("Price");
        UILabel shown = price.GetComponentsInChildren<UILabel>().Single();
        // the shotgun, still locked on level 1: its unlock gold, a fifth off
        Assert.Equal("Gold", shown.name);
        Assert.Equal("960", shown.text);
        int gems = GameRunningData.Instance.GemSize;
        h.Play("240", "click Buy");
        // The buy leaves 1000 - 960 = 40 gold, so the player held 1000. The gems are untouched and
        // weapon 6 is chosen.
        Assert.Equal(1000 - 960, GameRunningData.Instance.GoldSize);
        Assert.Equal(gems, GameRunningData.Instance.GemSize);
        Assert.Equal(6, GameRunningData.Instance.BuyWeaponID);
        // no level cleared yet: back to the main menu
        Assert.Equal("MainMenu", EngineHost.RequestedScene);
    }

    [Fact]
    public void LossWithoutMoneyOpensTheBuyGemsDialog()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(1, "40");
        GameRunningData.Instance.GoldSize = 0;
        GameRunningData.Instance.GemSize = 0;
        Hero.Die();
        // With no gold and no gems, declining the revival and then clicking Buy opens the buy-gems
        // dialog. Neither the weapon id nor the hero id moves off -1.
        h.Play("40", "click GiftClose", "5", "click Buy");
        Assert.True(w.dialog.buyGemsDialog.activeSelf);
        Assert.Equal(-1, GameRunningData.Instance.BuyWeaponID);
        Assert.Equal(-1, GameRunningData.Instance.BuyHeroID);
    }

    [Fact]
    public void StoryLevelsReviveTheHeroForFree()
    {
        Harness h = new Harness();
        // Level 0 is the story level. Sixty steps after Die the hero is alive at full life, with
        // no pause panel and no gift offer.
        h.Battle(0, "40");
        Hero.Die();
        h.Play("60");
        Assert.False(Hero.Dying);
        Assert.Equal(Hero.lifeMax, Hero.life);
        Assert.False(BattleUIController.Instance.pausePanel.gameObject.activeSelf);
        Assert.False(GiftUIControl.Instance.gameObject.activeSelf);
    }
}
