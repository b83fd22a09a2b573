// Test harness: one fresh game start per test, driven through the example's session the way the
// start command drives it; the engine stand-in is global, so tests run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Harness
{
    private static List<Harness> made = new List<Harness>();

    public StringWriter log = new StringWriter();
    public Session session;

    public Harness()
    {
        session = new Session(log);
        made.Add(this);
    }

    public BattleWorld Battle(int levelId, params string[] script)
    {
        BattleWorld w = session.StartBattle(levelId);
        session.Play(script);
        return w;
    }

    public void Play(params string[] script)
    {
        session.Play(script);
    }

    public string Log
    {
        get { return log.ToString(); }
    }

    /// <summary>
    /// A run is only good when no script threw on the way: checks every harness made since the
    /// last check.
    /// </summary>
    public static void AssertNoErrors()
    {
        List<Harness> runs = made;
        made = new List<Harness>();
        foreach (Harness h in runs)
        {
            Assert.DoesNotContain("[error]", h.Log);
        }
    }

    public static T[] Enemies<T>() where T : Character
    {
        return BattleScene.Instance.GetEnemies().OfType<T>().Where(c => !c.Dying).ToArray();
    }
}

/// <summary>
/// What the game tests look at: the player's hero and the live zombies. Every test fails when a
/// script logged an error on the way.
/// </summary>
public abstract class GameTestBase : IDisposable
{
    public void Dispose()
    {
        Harness.AssertNoErrors();
    }

    protected static Hero Hero
    {
        get { return BattleScene.Instance.GetHero(); }
    }

    protected static Zombie[] Zombies
    {
        get { return Harness.Enemies<Zombie>(); }
    }

    protected static void Place(Character c, float dx, float dy = 0)
    {
        c.transform.position = Hero.transform.position + new Vector3(dx, dy, 0);
    }
}

