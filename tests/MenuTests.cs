// Data tables, save data and the menu (missions, fragments, fragment dialogs, weapon bar), each
// run through the example's menu mode the way the start command runs it.
using DataDict;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts the menu on a fresh harness, and the inherited Dispose fails the test if any
/// script command logged an error.
/// </summary>
public class MenuTests : GameTestBase
{
    /// <summary>
    /// Each call builds a new Session and switches it to menu mode, so these tests never go through
    /// a battle.
    /// </summary>
    private Harness Menu()
    {
        Harness h = new Harness();
        h.session.StartMenu();
        return h;
    }

    /// <summary>
    /// A mission button counts as shown when the child of that name under the mission panel's
    /// button root is active; the panel uses this to choose between GO and Submit.
    /// </summary>
    private static bool Shown(TaskUIController t, string button)
    {
        return t.button.Find(button).gameObject.activeSelf;
    }

    [Fact]
    public void MissionClearsSubmitsAndSurvivesRestart()
    {
        Harness h = Menu();
        TaskUIController t = h.session.menu.task;
        h.Play("task");
        Assert.Equal("任务内容：通关第一街区！", t.taskText.text);
        Assert.Equal("0/1", t.progressText.text);
        Assert.True(Shown(t, "GOButton"));
        // Both clears run before the panel is reopened, and the mission reaches 1/1 with the
        // slider full; the panel only updates after another "task" command.
        h.Play("clear 2", "clear 1", "task");
        Assert.Equal("1/1", t.progressText.text);
        Assert.Equal(1f, t._uislider.value);
        Assert.True(Shown(t, "SubmitButton"));
        h.Play("click SubmitButton");
        // A fresh start holds 1000 gold, as the later tests also assume, so submitting mission 1
        // pays 200.
        Assert.Equal(1200, GameRunningData.Instance.GoldSize);
        // mission 2 has no opening line but a closing one, which the Submit state shows
        Assert.Equal("0/5", t.progressText.text);
        // All five kills count toward mission 2. The restart then reloads the saved mission and
        // gold: gold stays at 1200, so no reward is paid twice, and the finished mission shows its
        // closing line.
        h.Play("kill 1", "kill 16", "kill 105", "kill 4", "kill 1", "restart", "task");
        t = h.session.menu.task;
        Assert.Equal(1200, GameRunningData.Instance.GoldSize);
        Assert.Equal("5/5", t.progressText.text);
        Assert.True(t.girlSay.gameObject.activeSelf);
        Assert.Equal("一口气消灭了这么多，真厉害！", t.girlSay.text);
    }

    [Fact]
    public void ListedKillsCountOnlyTheirZombies()
    {
        Harness h = Menu();
        TaskControler.SaveTask(new Task { taskId = 3 });
        // Only two of the four kills are counted, so progress is 2/3 and the other two ids don't
        // match mission 3.
        h.Play("kill 3", "kill 16", "kill 1", "kill 202", "task");
        Assert.Equal("2/3", h.session.menu.task.progressText.text);
        Assert.Equal("任务内容：消灭街上的路人僵尸和喷吐僵尸！", h.session.menu.task.taskText.text);
    }

    [Fact]
    public void UpgradesCountTheirKindAndStopAtTheTarget()
    {
        Harness h = Menu();
        TaskControler.SaveTask(new Task { taskId = 4 });
        h.Play("upgrade 2 1", "task");
        Assert.Equal("0/2", h.session.menu.task.progressText.text);
        // An upgrade of the other kind leaves progress at 0. Three upgrades of the counted kind
        // stop at the target of 2, and the mission becomes ready to submit.
        h.Play("upgrade 1 3", "task");
        Assert.Equal("2/2", h.session.menu.task.progressText.text);
        Assert.Equal(Task.TaskStatus.UnSubmit, TaskControler.LoadTask().taskStatus);
    }

    [Fact]
    public void SubmitPaysAndSkipsMissionsThatCannotBeReached()
    {
        Harness h = Menu();
        // both listed heroes are at their top level, so the hero upgrade mission can't be met
        GameRunningData.Instance.HerosUpgradesFlag[1] = 102;
        GameRunningData.Instance.HerosUpgradesFlag[2] = 2;
        // Saving the mission directly as UnSubmit at 2/2 lets Submit run without first playing the
        // upgrades.
        TaskControler.SaveTask(new Task { taskId = 4, progress = 2, taskStatus = Task.TaskStatus.UnSubmit });
        h.Play("task", "click SubmitButton");
        // Submit skips mission 5 and goes from 4 to 6, so a mission that can't be met is passed
        // over rather than opened. Mission 4 pays 500: 1000 + 500 = 1500.
        Assert.Equal(6, TaskControler.LoadTask().taskId);
        Assert.Equal(Task.TaskStatus.UnFinish, TaskControler.LoadTask().taskStatus);
        Assert.Equal(1500, GameRunningData.Instance.GoldSize);
        Assert.Equal("0/10", h.session.menu.task.progressText.text);
    }

    [Fact]
    public void GoOpensTheLevelQuestOrTheShopPage()
    {
        Harness h = Menu();
        TaskControler.SaveTask(new Task { taskId = 2 });
        h.Play("task", "click GOButton");
        Assert.Equal(1, GameUIControler.m_pIns.m_QuestUIControler.levelData.Id);
        // A level mission's GO opens the quest for level 1 and moves the mission panel out to x
        // 100000.
        Assert.Equal(100000f, h.session.menu.task.transform.localPosition.x);

        TaskControler.SaveTask(new Task { taskId = 4 });
        h.Play("task", "click GOButton");
        Assert.True(PanelWeaponControler.m_pIns.gameObject.activeInHierarchy);
        Assert.Equal(25, PanelWeaponControler.m_pIns.selWeaponId);

        // no bought hero can still upgrade: the shop selects the hero after the last upgraded
        // one by display order (hero 3, shown second)
        GameRunningData.Instance.CharactersBuyFlag.Clear();
        GameRunningData.Instance.CharactersBuyFlag.Add(102);
        GameRunningData.Instance.HerosUpgradesFlag[1] = 102;
        TaskControler.SaveTask(new Task { taskId = 5 });
        h.Play("task", "click GOButton");
        Assert.True(PanelHeroControler.m_pIns.gameObject.activeInHierarchy);
        // With hero 102 bought and at the value the earlier test treats as top level, GO for
        // mission 5 opens the hero page on hero 1.
        Assert.Equal(1, PanelHeroControler.selCharacterId);

        // the last hero and weapon by display order are bought and upgraded: no page follows them,
        // so the shop stays shut
        GameObject shop = GameUIControler.m_pIns.m_ShopUIControler.gameObject;
        // The shop is shut first, so an inactive shop at the end proves that neither GO reopened
        // it.
        shop.SetActive(false);
        GameRunningData.Instance.CharactersBuyFlag.Clear();
        GameRunningData.Instance.CharactersBuyFlag.Add(2);
        GameRunningData.Instance.HerosUpgradesFlag.Clear();
        GameRunningData.Instance.HerosUpgradesFlag[2] = 2;
        h.Play("task", "click GOButton");
        GameRunningData.Instance.WeaponsBuyFlag.Clear();
        GameRunningData.Instance.WeaponsBuyFlag.Add(16);
        GameRunningData.Instance.WeaponsUpgradesFlag.Clear();
        GameRunningData.Instance.WeaponsUpgradesFlag[16] = 16;
        TaskControler.SaveTask(new Task { taskId = 4 });
        h.Play("task", "click GOButton");
        Assert.False(shop.activeSelf);
    }

    [Fact]
    public void FragmentsAddSpendBuildAndPersist()
    {
        Harness h = Menu();
        // Hero fragment names join the hero's name with the shared suffix. Weapon fragment 603 is
        // piece 3 of weapon 6, and its name ends in that number.
        Assert.Equal("莉莉" + GlobalText.HeroFragmentName, FragmentUtils.GetFragmentName(Fragment_Type.Hero, 201));
        Assert.EndsWith("3", FragmentUtils.GetFragmentName(Fragment_Type.Weapon, 603));
        // 4 + 5 = 9 hero fragments are not enough to build, but one more makes 10, and the build
        // spends all of them.
        h.Play("fragment hero 201 4", "fragment hero 201 5", "build hero 2");
        Assert.Equal(9, FragmentUtils.GetHeroFragment(2));
        Assert.DoesNotContain(2, GameRunningData.Instance.CharactersBuyFlag);
        h.Play("fragment hero 201 1", "build hero 2");
        Assert.Contains(2, GameRunningData.Instance.CharactersBuyFlag);
        Assert.Equal(0, FragmentUtils.GetHeroFragment(2));

        // Weapon 6 needs all four pieces, 601 to 604. With 603 missing the build fails, while the
        // 10 mech fragments are only stored.
        h.Play("fragment mech 6001 10", "fragment weapon 601 1", "fragment weapon 602 1", "fragment weapon 604 1", "build weapon 6");
        Assert.Equal(10, FragmentUtils.GetMechFragment(60));
        Assert.DoesNotContain(6, GameRunningData.Instance.WeaponsBuyFlag);
        // The restart comes between collecting piece 603 and building, so both builds depend on
        // fragments that persisted through save data.
        h.Play("fragment weapon 603 1", "restart", "build weapon 6", "build mech 60");
        Assert.Contains(6, GameRunningData.Instance.WeaponsBuyFlag);
        Assert.Contains(60, GameRunningData.Instance.CharactersBuyFlag);
        Assert.Equal(new int[] { 0, 0, 0, 0 }, FragmentUtils.GetWeaponFragment(6));
    }

    private static Transform Row(DNADialog d, string name)
    {
        return d.Root.Find(name);
    }

    [Fact]
    public void WeaponFragmentDialogListsSourcesAndBuysThePiece()
    {
        Harness h = Menu();
        // The current level decides which source rows the dialog shows. At level 1 the Slot row is
        // hidden and the TJL row shows its not-open mark.
        GameRunningData.Instance.CurrLevel = 1;
        h.Play("dna weapon 6 2");
        DNADialog d = h.session.menu.dna;
        Assert.False(Row(d, "Slot").gameObject.activeSelf);
        Assert.True(Row(d, "EndSlot").Find("To").gameObject.activeSelf);
        Assert.True(Row(d, "TJL").Find("NOTOPEN").gameObject.activeSelf);
        Assert.Equal("100", d.transform.Find("Price/Gold").GetComponent<UILabel>().text);
        // With no gems the piece is bought for its 100 gold: 1000 - 100 = 900. Piece 2 is stored
        // at index 1 of the weapon's counts.
        h.Play("gems 0", "click Build");
        Assert.False(d.gameObject.activeSelf);
        Assert.Equal(900, GameRunningData.Instance.GoldSize);
        Assert.Equal(0, GameRunningData.Instance.GemSize);
        Assert.Equal(1, FragmentUtils.GetWeaponFragment(6)[1]);

        // With 10 gold and 100 gems, piece 3 can't be bought. The buy-gems dialog opens instead,
        // and neither fragments nor gems change.
        h.Play("gold 10", "gems 100", "dna weapon 6 3", "click Build");
        Assert.True(h.session.menu.dialog.buyGemsDialog.activeSelf);
        Assert.Equal(0, FragmentUtils.GetWeaponFragment(6)[2]);
        Assert.Equal(100, GameRunningData.Instance.GemSize);
        h.Play("click CloseButton");
        Assert.False(d.gameObject.activeSelf);
        // an owned piece opens no dialog
        h.Play("dna weapon 6 2");
        Assert.False(d.gameObject.activeSelf);
    }

    [Fact]
    public void HeroAndMechDialogsChargeTheMissingShare()
    {
        Harness h = Menu();
        h.Play("fragment hero 201 4", "dna hero 2");
        DNADialog d = h.session.menu.dna;
        // With 4 of 10 fragments held, the dialog names the 6 missing ones and charges 480 gold
        // for them, 80 each. 1000 - 480 = 520 remains after the build.
        Assert.Equal(string.Format(GlobalText.DNABuildText, 6), d.transform.Find("Text2").GetComponent<UILabel>().text);
        Assert.Equal("480", d.transform.Find("Price/Gold").GetComponent<UILabel>().text);
        h.Play("click Build", "restart");
        Assert.Equal(520, GameRunningData.Instance.GoldSize);
        Assert.Contains(2, GameRunningData.Instance.CharactersBuyFlag);
        Assert.Equal(0, FragmentUtils.GetHeroFragment(2));

        h.Play("dna mech 60");
        d = h.session.menu.dna;
        Assert.True(Row(d, "Map").gameObject.activeSelf);
        // Mech 60 costs 200 gems. With too few gems the build only opens the buy-gems dialog.
        // After adding 200 gems the build spends them all, and the restart shows the purchase was
        // saved.
        Assert.Equal("200", d.transform.Find("Price/Gem").GetComponent<UILabel>().text);
        h.Play("click Build");
        Assert.True(h.session.menu.dialog.buyGemsDialog.activeSelf);
        Assert.DoesNotContain(60, GameRunningData.Instance.CharactersBuyFlag);
        h.Play("gems 200", "click Build", "restart");
        Assert.Equal(0, GameRunningData.Instance.GemSize);
        Assert.Contains(60, GameRunningData.Instance.CharactersBuyFlag);
    }

    [Fact]
    public void WeaponBarItemAndLevelLabel()
    {
        Harness h = Menu();
        WeaponBarItem bar = h.session.menu.weaponBar;
        // Weapon 2502's bar uses the name colours at index 1 and holds exactly one child model
        // under its root.
        h.Play("weaponbar 2502");
        Assert.Equal("猎人手枪", bar.weaponName.text);
        Assert.Equal(GlobalText.WeaponNameTopColor[1], bar.weaponName.gradientTop);
        Assert.Equal(GlobalText.WeaponNameBottomColor[1], bar.weaponName.gradientBottom);
        Assert.Equal(1, bar.weaponRoot.childCount);
        // Clicking a filled bar selects its weapon in the weapon panel. After a clear, the bar
        // shows no name or model.
        h.Play("click WeaponBarItem");
        Assert.Equal(2502, PanelWeaponControler.m_pIns.selWeaponId);
        h.Play("weaponbar clear", "click WeaponBarItem");
        Assert.Equal("", bar.weaponName.text);
        Assert.Equal(0, bar.weaponRoot.childCount);

        WeaponLevel level = h.session.menu.weaponLevel;
        // Weapon 2502 at 3 shows the level label "2" without the max flag. Weapon 2503 at 3 shows
        // the max flag and hides the label.
        h.Play("level 2502 3");
        Assert.Equal("2", level.level.text);
        Assert.False(level.maxFlag.activeSelf);
        h.Play("level 2503 3");
        Assert.True(level.maxFlag.activeSelf);
        Assert.False(level.level.gameObject.activeSelf);
    }
}
