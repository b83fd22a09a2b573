// Battle levels played from their data, each run through the example's start on a short input
// script.
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTestBase
{
    /// <summary>
    /// Puts the live zombies in a row in front of the hero.
    /// </summary>
    private static void LineUp(float x0, float dx = 0.5f)
    {
        foreach (Zombie z in Zombies)
        {
            z.transform.position = Hero.transform.position + new Vector3(x0, 0, 0);
            x0 += dx;
        }
    }

    [Fact]
    public void LevelStartsFromItsData()
    {
        Harness h = new Harness();
        EngineHost.SetScreen(800, 600);
        BattleWorld w = h.Battle(3, "40");
        BattleScene s = BattleScene.Instance;
        Assert.Equal(3, s.levelData.Id);
        Assert.Equal(-0.1f, s.FightingBuff, 3);
        Assert.Equal(900f, Hero.lifeMax, 3);
        Assert.Contains(EngineHost.Sounds, snd => snd.StartsWith("Battle"));
        Assert.IsType<QuestObjective_Boss>(s.quest.objectives);
        Assert.Equal(new[] { 25, 16 }, Hero.weapons.Where(x => x != null).Select(x => x.WeaponId));
        Assert.Equal("25", Hero.weaponMount.GetChild(0).name);
        Assert.Equal(1f, w.ui.lifeBar.slider.value);
        Assert.Equal(1, w.ui.avatar.childCount);
        Assert.Equal(3, s.GetComponents<CharacterSpawner>().Length);
        Assert.Equal(new Vector2(0, 30), w.camera.GetComponent<CameraFollower>().rangeX);
        Assert.Equal(33.6f, Hero.moveRange.xMax, 3);
        Transform street = EngineHost.Find("Street").transform;
        Assert.Equal(2, street.childCount);
        Assert.Equal(3, street.Find("street1").childCount);
        CameraBG bg = w.camera.GetComponentInChildren<CameraBG>();
        Assert.True(bg.top.activeSelf);
        // the level's guide zone (2 for a new player) starts once and keeps the guide layer up
        Assert.Contains(2, GameRunningData.Instance.FinishedGuideZoneID);
        Assert.True(s.m_PanelGuide.activeSelf);
    }

    [Fact]
    public void GuideLayerHidesWhenNoGuideStarts()
    {
        Harness h = new Harness();
        GameRunningData.Instance.FinishedGuideZoneID.AddRange(new[] { 2, 30 });
        h.Battle(1, "40");
        Assert.False(BattleScene.Instance.m_PanelGuide.activeSelf);
    }

    [Fact]
    public void HeroMovesInsideItsRangeAndTheCameraFollows()
    {
        Harness h = new Harness();
        BattleWorld w = h.Battle(1, "30 Horizontal=1");
        float walked = Hero.transform.position.x;
        Assert.InRange(walked, 2.8f, 3.1f);
        h.Play("30 Horizontal=1 Fire=-1");
        Assert.InRange(Hero.transform.position.x - walked, 1.9f, 2.2f);
        h.Play("60 Vertical=1", "300 Horizontal=1");
        Assert.Equal(0.5f, Hero.transform.position.y, 3);
        Assert.Equal(23.6f, Hero.transform.position.x, 3);
        Transform cam = w.camera.transform;
        Assert.InRange(cam.position.x, 19f, 20f);
        Transform back = EngineHost.Find("Street").transform.Find("street1");
        Assert.Equal(cam.position.x * 0.5f, back.localPosition.x, 3);
        Assert.True(back.childCount > 3);
    }

    [Fact]
    public void BulletGunShootsReloadsAndPromptsForAmmo()
    {
        Harness h = new Harness();
        GameRunningData.Instance.Weapons[2] = new BattleWeapon { WeaponId = 5 };
        // from the top of the street the shots still fly
        h.Battle(1, "10", "60 Vertical=1");
        LineUp(3f);
        h.Play("20 Fire=-1");
        BattleScene s = BattleScene.Instance;
        Assert.True(s._fireCounter > 0);
        Assert.True(s._hitCounter > 0);
        Assert.Equal((float)s._hitCounter / s._fireCounter, s.HitRate, 3);
        Assert.Equal(30 - s._fireCounter, Hero.weapons[0].Ammo);
        // with nothing in front a bullet flies its range (8 units at 15 a second) and is gone
        foreach (Zombie z in Zombies)
            z.transform.position = new Vector3(-40, 0, 0);
        h.Play("20", "1 Fire=-1", "10");
        Assert.Single(BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Bullet>());
        h.Play("10");
        Assert.Empty(BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Bullet>());

        Hero.weapons[0].Ammo = 0;
        Hero.weapons[0].AmmoBox = 1;
        h.Play("10 Fire=-1");
        Assert.True(BattleUIController.Instance.buy_Ammo.activeSelf);

        // the reload fills the gun that started it, though the blade and then the empty shotgun are
        // taken up meanwhile; the shotgun reloads once when it ends, on its own box
        BattleWeapon blade = Hero.weapons[1];
        int bladeAmmo = blade.Ammo;
        Hero.weapons[0].Ammo = 1;
        Hero.weapons[2].Ammo = 0;
        h.Play("10", "3 Fire=-1", "10");
        Assert.True(Hero.changeWeaponAmmo);
        h.Play("1 Change_Weapon=1", "20", "1 Change_Weapon=2", "120");
        Assert.Equal(30, Hero.weapons[0].Ammo);
        Assert.Equal(3, Hero.weapons[0].AmmoBox);
        Assert.Equal(bladeAmmo, blade.Ammo);
        Assert.Equal(3, Hero.weapons[2].AmmoBox);
        Assert.Equal("20/40", BattleUIController.Instance.AmmoText.text);

        // taken up again while it reloads, the shotgun starts no second reload on another box
        Hero.weapons[2].Ammo = 1;
        h.Play("3 Fire=-1", "10", "1 Change_Weapon=1", "10", "1 Change_Weapon=2", "120");
        Assert.Equal(2, Hero.weapons[2].AmmoBox);
    }

    [Fact]
    public void HitScanHitsTheNearestInFrontWithFallOff()
    {
        Harness h = new Harness();
        GameRunningData.Instance.Weapons[1] = new BattleWeapon { WeaponId = 6 };
        h.Battle(1, "10");
        h.Play("1 Change_Weapon=1", "10");
        Assert.Equal(6, Hero.weapons[Hero.weaponIndex].WeaponId);
        Zombie[] z = Zombies.Take(2).ToArray();
        foreach (Zombie other in Zombies.Skip(2))
            other.transform.position = new Vector3(-30, 0, 0);
        z[0].transform.position = Hero.transform.position + new Vector3(2, 0, 0);
        z[1].transform.position = Hero.transform.position + new Vector3(4, 0.1f, 0);
        float life0 = z[0].life, life1 = z[1].life;
        h.Play("1 Fire=-1");
        // 40 damage with the battle buff, 30% fall-off over 6 units, half of what the first target
        // took is lost on the way to the second
        float damage = 40 * (1 + BattleScene.Instance.FightingBuff);
        float d0 = damage * (1 - 0.3f * 2f / 6f);
        float d1 = (damage - d0 * 0.5f) * (1 - 0.3f * 4.0001f / 6f);
        Assert.Equal(life0 - d0, z[0].life, 1);
        Assert.Equal(life1 - d1, z[1].life, 1);
        Assert.Equal(1, BattleScene.Instance._hitCounter);
        Assert.Single(EngineHost.SceneObjects(), o => o.name == "Line1" && o.activeSelf);
    }

    [Fact]
    public void BeamDrawsItsLineAndBulletGroupSpreads()
    {
        Harness h = new Harness();
        GameRunningData.Instance.Weapons[1] = new BattleWeapon { WeaponId = 8 };
        GameRunningData.Instance.Weapons[2] = new BattleWeapon { WeaponId = 5 };
        h.Battle(1, "10", "1 Change_Weapon=1", "10");
        LineUp(2f);
        h.Play("1 Fire=-1");
        Assert.Equal(Zombies.Length, EngineHost.SceneObjects().Count(o => o.name == "Beam1" && o.activeSelf));
        h.Play("20", "1 Change_Weapon=2", "10", "1 Fire=-1");
        Assert.Equal(3, BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Bullet>().Length);
    }
}
