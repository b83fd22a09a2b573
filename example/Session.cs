// The host's side of a run: starts the engine stand-in like a fresh game start, loads a scene,
// plays an input script frame by frame and prints what happens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

public class Session
{
    public const float FrameTime = 1f / 30f;
    public TextWriter output;
    public BattleWorld battle;
    public MenuWorld menu;
    private int _frame;

    public string saveFile;

    /// <summary>
    /// Without a save file a new, empty one is used, so each run starts as a new player.
    /// </summary>
    public Session(TextWriter output, string saveFile = null)
    {
        this.output = output;
        this.saveFile = saveFile ?? Path.GetTempFileName();
        Restart();
    }

    /// <summary>
    /// A fresh start of the game: the engine world is emptied and the scripts' static state
    /// (singletons, virtual axes) is dropped, so saved data is read again from PlayerPrefs.
    /// </summary>
    public void Restart()
    {
        EngineHost.Reset();
        EngineHost.DataFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        EngineHost.PrefsFile = saveFile;
        battle = null;
        menu = null;
        EngineHost.LogSink = line => output.WriteLine(line);
        foreach (Type t in typeof(BattleScene).Assembly.GetTypes())
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType == t && !f.IsLiteral && !f.IsInitOnly)
                    f.SetValue(null, null);
            }
        }
        typeof(SimInput).GetField("_axes", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Dictionary<string, float>());
        Prefabs.Forget();
        _frame = 0;
    }

    public BattleWorld StartBattle(int levelId)
    {
        Prefabs.RegisterAll();
        battle = BattleWorld.Load(levelId);
        return battle;
    }

    public MenuWorld StartMenu()
    {
        menu = MenuWorld.Load();
        return menu;
    }

    public void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Step(FrameTime);
            _frame++;
            if (battle != null && _frame % 30 == 0)
                output.WriteLine(StateLine());
        }
    }

    /// <summary>
    /// Plays an input script. Lines: "N [Axis=value ...]" holds those axes for N frames ("_" stands
    /// for a space in axis names), "click Name" clicks a button, "tap Name" / "touch Name" taps an
    /// object through the main camera, and the menu commands MenuWorld documents.
    /// </summary>
    public void Play(IEnumerable<string> lines)
    {
        foreach (string raw in lines)
        {
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            output.WriteLine("> " + line);
            string[] parts = line.Split(' ');
            int frames;
            if (int.TryParse(parts[0], out frames))
            {
                List<string> held = new List<string>();
                for (int i = 1; i < parts.Length; i++)
                {
                    string[] kv = parts[i].Split('=');
                    string axis = kv[0].Replace('_', ' ');
                    SimInput.SetAxis(axis, float.Parse(kv[1], System.Globalization.CultureInfo.InvariantCulture));
                    held.Add(axis);
                }
                Step(frames);
                foreach (string axis in held)
                    SimInput.SetAxis(axis, 0);
            }
            else if (parts[0] == "click")
            {
                GameObject button = EngineHost.Find(parts[1]);
                if (button.activeInHierarchy)
                    button.SendMessage("OnClick");
                else
                    output.WriteLine("  (" + parts[1] + " is hidden)");
                Step();
                if (menu != null)
                    menu.Print(output);
                else if (battle.ui.pausePanel.gameObject.activeSelf)
                    output.WriteLine("  paused: " + battle.ui.pausePanel._questUI.objectiveLabel.text);
                else if (battle.dialog.buyGemsDialog.activeSelf)
                    output.WriteLine("  buy-gems dialog: " + battle.dialog.buyGemsLabel.text);
            }
            else if (parts[0] == "tap" || parts[0] == "touch")
            {
                Vector3 p = Camera.main.WorldToScreenPoint(EngineHost.Find(parts[1]).transform.position);
                if (parts[0] == "tap")
                    EngineHost.Click(p);
                else
                {
                    EngineHost.SetPlatform(RuntimePlatform.Android);
                    EngineHost.Touch(new Vector2(p.x, p.y));
                }
                Step();
                EngineHost.SetPlatform(RuntimePlatform.WindowsPlayer);
            }
            else if (parts[0] == "restart")
            {
                Restart();
                StartMenu();
            }
            else
            {
                menu.Command(parts, output);
            }
        }
    }

    public string StateLine()
    {
        BattleScene s = BattleScene.Instance;
        Character h = s.hero;
        string ammo = "-";
        Hero hero = s.GetHero();
        if (hero != null && hero.weapons[hero.weaponIndex] != null)
            ammo = hero.weapons[hero.weaponIndex].WeaponId + ":" + hero.weapons[hero.weaponIndex].Ammo + "x" + hero.weapons[hero.weaponIndex].AmmoBox;
        if (BattleUIController.Instance.AmmoText.gameObject.activeSelf)
        {
            ammo += " (" + BattleUIController.Instance.AmmoText.text + ")";
        }
        int alive = 0;
        foreach (Character c in s.GetEnemies())
            if (!c.Dying)
                alive++;
        return string.Format("[t={0:0.0}s] hero {1} at ({2:0.0},{3:0.0}) life {4:0}/{5:0} ammo {6} enemies {7} gold {8} gems {9} quest {10}",
            _frame * FrameTime, h.GetType().Name, h.transform.position.x, h.transform.position.y, h.life, h.lifeMax, ammo, alive,
            GameRunningData.Instance.GoldSize, GameRunningData.Instance.GemSize, s.quest.objectives.StatusText);
    }

    /// <summary>
    /// The end of a battle run: the results panel, rewards, the scene asked for next and the save.
    /// </summary>
    public void PrintResult()
    {
        BattleStatsPanelController stats = battle.stats;
        GameRunningData d = GameRunningData.Instance;
        if (stats.gameObject.activeSelf)
            output.WriteLine("result: " + (d.LastResult ? "WIN" : "LOSE") + " coin " + stats._battleStatsPanelWin.coinLabel.text + " gem " + stats._battleStatsPanelWin.gemLabel.text);
        else
            output.WriteLine("result: battle still running");
        output.WriteLine("next scene: " + (EngineHost.RequestedScene ?? "(none)"));
        output.WriteLine(string.Format("saved: gold {0} gems {1} current level {2} hero {3} weapons {4}", d.GoldSize, d.GemSize, d.CurrLevel, d.HeroId, string.Join(",", Array.ConvertAll(d.Weapons, w => w == null ? "-" : w.WeaponId.ToString()))));
    }
}
