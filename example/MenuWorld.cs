// Builds the main-menu objects the menu runs through (mission panel, shop pages, quest
// panels, fragment dialog, weapon bar item and level label) and runs the menu commands of an
// input script.
using System.Collections.Generic;
using System.IO;
using DataDict;
using UnityEngine;

/// <summary>
/// Holds the menu widgets that Command drives and Print reads back.
/// </summary>
public class MenuWorld
{
    public GameUIControler game;
    public TaskUIController task;
    public DNADialog dna;
    public WeaponBarItem weaponBar;
    public WeaponLevel weaponLevel;
    public DialogUIControl dialog;

    public static MenuWorld Load()
    {
        MenuWorld w = new MenuWorld();
        GameObject root = new GameObject("Menu");
        // Kept inactive while BuildScene fills the fields, so no script wakes with unset
        // references.
        root.SetActive(false);
        w.BuildScene(root.transform);
        root.SetActive(true);
        // the shop pages are awake but closed until the shop opens one
        PanelWeaponControler.m_pIns.gameObject.SetActive(false);
        PanelHeroControler.m_pIns.gameObject.SetActive(false);
        // Runs one engine step after activation, so the returned world has already been through a
        // frame before the first Command or Print.
        EngineHost.Step(Session.FrameTime);
        return w;
    }

    private void BuildScene(Transform root)
    {
        game = Build.Child<GameUIControler>(root, "GameUI");
        game.goldLabel = Build.Label(game.transform, "Gold");
        game.gemLabel = Build.Label(game.transform, "Gem");
        // Both quest panels are made under the menu root, not under GameUI, with the same layout
        // as the battle's pause quest panel.
        game.m_QuestUIControler = BattleWorld.QuestPanel(root, "QuestPanel");
        game.m_QuestTJLUIControler = BattleWorld.QuestPanel(root, "QuestTJLPanel");
        ShopUIControler shop = Build.Child<ShopUIControler>(root, "Shop");
        // Main is a sibling of Shop under the root, not a child of it.
        shop.m_Main = Build.Child(root, "Main");
        shop.slotButton = Build.Child<UIButton>(shop.transform, "SlotButton");
        // The page components are not kept in fields; Load and Print reach the weapon and hero
        // pages through their static m_pIns.
        Build.Child<PanelWeaponControler>(shop.transform, "PanelWeapon");
        Build.Child<PanelHeroControler>(shop.transform, "PanelHero");
        Build.Child<PanelMechControler>(shop.transform, "PanelMech");
        game.m_ShopUIControler = shop;

        task = Build.Child<TaskUIController>(root, "TaskPanel");
        Transform t = task.transform;
        task.rewardGold = Build.Label(t, "RewardGold");
        task.rewardGem = Build.Label(t, "RewardGem");
        task.taskType = Build.Child(t, "TaskType").transform;
        // One child per task type, named Level, UpGrade, Kill and Eradicate.
        foreach (string type in new string[] { "Level", "UpGrade", "Kill", "Eradicate" })
            Build.Child(task.taskType, type);
        task.taskButton = Build.Child<TaskButton>(t, "TaskButton", false);
        task.girlSay = Build.Label(t, "GirlSay");
        task.taskText = Build.Label(t, "TaskText");
        task._uislider = Build.Slider(t, "Slider");
        task.progressText = Build.Label(t, "Progress");
        // This container holds Submit and GO. Print tells which one shows by checking
        // SubmitButton's activeSelf.
        task.button = Build.Child(t, "Button").transform;
        Build.Button(task.button, "SubmitButton", task.Invoke_submitTask);
        Build.Button(task.button, "GOButton", task.Invoke_GoTask);
        Build.Button(t, "TaskCloseButton", task.OnCloseClick);
        Build.Button(root, "TaskOpen", task.Invoke_OpenTask);

        // The fragment dialog starts inactive, and Print only reports it while it is active.
        dna = Build.Child<DNADialog>(root, "DNADialog", false);
        Transform d = dna.transform;
        dna.Root = Build.Child(d, "Root").transform;
        // Each source row is a label with a NOTOPEN child and a To button. Print marks a row
        // [open] when To is active.
        foreach (string row in new string[] { "Slot", "Map", "EndSlot", "TJL" })
        {
            Transform r = Build.Label(dna.Root, row).transform;
            Build.Child(r, "NOTOPEN");
            Build.Child<UIButton>(r, "To");
        }
        // Print looks up Title, Text2 and Price/Gold and Price/Gem by name. Renaming them makes
        // Find return null and Print throw.
        Build.Label(d, "Title");
        Build.Child(d, "HeadRoot");
        Build.Label(d, "Text1");
        Build.Label(d, "Text2");
        Build.Label(Build.Child<UIButton>(d, "Build").transform, "Label");
        Transform price = Build.Child(d, "Price").transform;
        Build.Label(price, "Gold");
        Build.Label(price, "Gem");
        Build.Child<UIButton>(d, "CloseButton");

        weaponBar = Build.Child<WeaponBarItem>(root, "WeaponBarItem");
        weaponBar.weaponRoot = Build.Child(weaponBar.transform, "WeaponRoot").transform;
        weaponBar.weaponName = Build.Label(weaponBar.transform, "Name");
        // Starts hidden, so Print skips the level line until it is shown.
        weaponLevel = Build.Child<WeaponLevel>(root, "WeaponLevel", false);
        weaponLevel.maxFlag = Build.Child(weaponLevel.transform, "Max");
        weaponLevel.level = Build.Label(weaponLevel.transform, "Level");

        dialog = Build.Child<DialogUIControl>(root, "Dialog");
        dialog.buyGemsDialog = Build.Child(dialog.transform, "BuyGems", false);
        dialog.buyGemsLabel = Build.Label(dialog.buyGemsDialog.transform, "Label");
    }

    /// <summary>
    /// Menu commands: "task" opens the mission panel; "clear L", "kill Z", "upgrade P N" report a
    /// level clear, a kill and an upgrade the way battles and the shop do; "dna weapon W N",
    /// "dna hero H", "dna mech M" open a fragment dialog; "fragment hero|weapon|mech ID N" adds
    /// fragments; "build hero|weapon|mech ID" builds from fragments; "weaponbar W|clear" and
    /// "level W MAX" set the weapon bar item and level label; "gold N" / "gems N" set the purse;
    /// "show" prints the panels.
    /// </summary>
    public void Command(string[] p, TextWriter output)
    {
        // p must hold at least one word. A missing argument throws IndexOutOfRangeException, and a
        // non-number throws FormatException from int.Parse.
        switch (p[0])
        {
            case "task": task.Invoke_OpenTask(); break;
            case "clear": TaskControler.TypeLevel(int.Parse(p[1])); break;
            case "kill": TaskControler.TypeKill(int.Parse(p[1])); break;
            case "upgrade": TaskControler.TypeUpgrade(int.Parse(p[1]), int.Parse(p[2])); break;
            case "dna":
                // For weapons the count comes first in the call: "dna weapon 5 3" calls
                // DNABuildWeapon(3, weapon 5). Any kind other than weapon or hero falls into the
                // mech branch.
                if (p[1] == "weapon")
                    dna.DNABuildWeapon(int.Parse(p[3]), DataManager.Weapons.GetObject(int.Parse(p[2])));
                else if (p[1] == "hero")
                    dna.DNABuildHero(DataManager.Heroes.GetObject(int.Parse(p[2])));
                else
                    dna.DNABuildMech(DataManager.Mechs.GetObject(int.Parse(p[2])));
                break;
            case "fragment": FragmentUtils.AddFragment(FragmentType(p[1]), int.Parse(p[2]), int.Parse(p[3])); break;
            // Prints what BuildByFragment returns for the given kind and id.
            case "build": output.WriteLine("built: " + FragmentUtils.BuildByFragment(FragmentType(p[1]), int.Parse(p[2]))); break;
            case "weaponbar":
                if (p[1] == "clear")
                    weaponBar.Clear();
                else
                    weaponBar.AttackWeapon(int.Parse(p[1]));
                break;
            // "level 4 10" calls UpdateLevel(4, 10).
            case "level": weaponLevel.UpdateLevel(int.Parse(p[1]), int.Parse(p[2])); break;
            case "gold": GameRunningData.Instance.GoldSize = int.Parse(p[1]); break;
            case "gems": GameRunningData.Instance.GemSize = int.Parse(p[1]); break;
            // Changes nothing, but still falls through to the step and the printout.
            case "show": break;
            // Returns before stepping, so an unknown command neither advances a frame nor prints.
            default: output.WriteLine("unknown command " + p[0]); return;
        }
        // The step runs before Print so that what the command changed has gone through one frame
        // first.
        EngineHost.Step(Session.FrameTime);
        Print(output);
    }

    /// <summary>
    /// Only "hero" and "weapon" are matched; any other word, including a misspelling, maps to Mech.
    /// </summary>
    private static Fragment_Type FragmentType(string name)
    {
        return name == "hero" ? Fragment_Type.Hero : name == "weapon" ? Fragment_Type.Weapon : Fragment_Type.Mech;
    }

    public void Print(TextWriter output)
    {
        GameRunningData d = GameRunningData.Instance;
        output.WriteLine(string.Format("  purse: gold {0} gems {1}; heroes {2}; weapons {3}", d.GoldSize, d.GemSize, string.Join(",", d.CharactersBuyFlag), string.Join(",", d.WeaponsBuyFlag)));
        // The mission panel counts as shown only while active and at local x exactly 0.
        if (task.gameObject.activeSelf && task.transform.localPosition.x == 0)
        {
            string button = task.button.Find("SubmitButton").gameObject.activeSelf ? "Submit" : "Go";
            output.WriteLine(string.Format("  mission: {0} | {1} | slider {2:0.00} | reward gold {3} gems {4} | {5} | girl: {6}",
                task.taskText.text, task.progressText.text, task._uislider.value, task.rewardGold.text, task.rewardGem.text, button,
                task.girlSay.gameObject.activeSelf ? task.girlSay.text : "-"));
        }
        // A quest panel is listed only when it is active and has level data.
        foreach (QuestUI q in new QuestUI[] { game.m_QuestUIControler, game.m_QuestTJLUIControler })
            if (q.gameObject.activeSelf && q.levelData != null)
                output.WriteLine("  quest panel: level " + q.levelData.Id + " " + q.titleLabel.text);
        // activeInHierarchy is used because the pages sit under Shop, so a page is only reported
        // when Shop is active too.
        if (PanelWeaponControler.m_pIns.gameObject.activeInHierarchy)
            output.WriteLine("  shop weapon page: weapon " + PanelWeaponControler.m_pIns.selWeaponId);
        if (PanelHeroControler.m_pIns.gameObject.activeInHierarchy)
            output.WriteLine("  shop hero page: index " + PanelHeroControler.selCharacterId);
        if (dna.gameObject.activeSelf)
        {
            output.WriteLine("  fragment dialog: " + dna.transform.Find("Title").GetComponent<UILabel>().text + " | " + dna.transform.Find("Text2").GetComponent<UILabel>().text);
            for (int i = 0; i < dna.Root.childCount; i++)
            {
                Transform row = dna.Root.GetChild(i);
                if (row.gameObject.activeSelf)
                    output.WriteLine("    from " + row.name + ": " + row.GetComponent<UILabel>().text + (row.Find("To").gameObject.activeSelf ? " [open]" : " [locked]"));
            }
            Transform price = dna.transform.Find("Price");
            foreach (string c in new string[] { "Gold", "Gem" })
                if (price.Find(c).gameObject.activeSelf)
                    output.WriteLine("    price " + c + " " + price.Find(c).GetComponent<UILabel>().text);
        }
        if (dialog.buyGemsDialog.activeSelf)
            output.WriteLine("  buy-gems dialog: " + dialog.buyGemsLabel.text);
        // The icon count is the number of children under weaponRoot.
        if (weaponBar.weaponName.text != "")
            output.WriteLine("  weapon bar: " + weaponBar.weaponName.text + " icons " + weaponBar.weaponRoot.childCount);
        if (weaponLevel.gameObject.activeSelf)
            output.WriteLine("  weapon level: " + (weaponLevel.maxFlag.activeSelf ? "MAX" : weaponLevel.level.text));
    }
}
