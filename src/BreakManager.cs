/*
 * Runs one break sequence and removes itself when it ends. Init starts a countdown and marks the
 * scene as breaking. It makes the hero invincible, freezes every zombie, zooms the camera to a
 * point ahead of the hero and spawns effect prefabs. It also lifts the sprites of the current
 * break zombies into sorting order 11. Update counts down and calls OnMyDestroy, which undoes all
 * of this and deals a final hit to each surviving break zombie. Effect objects are borrowed from
 * the pool and kept in a dictionary keyed by prefab path, one object per path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BreakManager : MonoBehaviour
{
    /// <summary>
    /// Seconds left in the break; starts at Init's duration and falls each frame.
    /// </summary>
    private float _breakingTime = 0;//计时

    /// <summary>
    /// Hero sprites lifted by UPHero; OnMyDestroy reads them to restore their order, so UPHero has
    /// to run first.
    /// </summary>
    private SpriteRenderer[] srs;

    /// <summary>
    /// Live effect objects by prefab path; created on first use.
    /// </summary>
    private Dictionary<string, GameObject> _ExtraPrefab;

    public void Init(float DurationTime)
    {
        _breakingTime = DurationTime;
        BattleScene.Instance.isBreaking = true;
        Hero hero = BattleScene.Instance.GetHero();
        hero.Invincible(_breakingTime);
        // The hero's sprites are raised after 0.1 seconds instead of now.
        Invoke("UPHero", 0.1f);
        SetAllZomibeStatic(true);

        // Focus point two units in front of the hero. Example: unflipped hero at x = 5 gives x =
        // 7, then it is clamped into the camera's allowed range.
        Vector3 offset = hero.Flipped ? new Vector3(-2f, 0f, 0f) : new Vector3(2f, 0f, 0f);
        Vector3 pos = hero.transform.position + offset;
        CameraFollower cameraFollower = Camera.main.GetComponent<CameraFollower>();
        pos.x = Mathf.Clamp(pos.x, cameraFollower.rangeX.x, cameraFollower.rangeX.y);
        pos.y = Mathf.Clamp(pos.y, cameraFollower.rangeY.x, cameraFollower.rangeY.y);
        BattleScene.Instance.SlowAndZoomIn(1f, pos, 0.8f, 0.4f, 2);
        AddExtraPrefab(PoolManager.Hit_fly_1FilePath, pos, hero.Flipped);
        // This second effect appears after 1 second and is returned 3 seconds later.
        AddExtraPrefab(PoolManager.Hit_fly_1_a2FilePath, pos, hero.Flipped, 1f, 3f, null);
        AudioManager.Instance.PlaySoundDealyTime(AudioManager.Breaking_ExplodeSoundFilePath, 1.2f, 0.1f);
        foreach (Zombie zombie in BattleScene.Instance.currBreakZombie)
        {
            if (zombie != null && !zombie.Dying)
            {
                SpriteRenderer[] tmpSRS = zombie.bodyRoot.GetComponentsInChildren<SpriteRenderer>();
                foreach (SpriteRenderer sr in tmpSRS)
                {
                    sr.sortingOrder = 11;
                    sr.sortingLayerName = "Characters";
                }
                // Removes the zombie's break marker effect now that the break has started.
                zombie.DestroyExtraPrefab(PoolManager.ZombieBreak3FilePath);
            }
        }
    }

    private void UPHero()
    {
        Hero hero = BattleScene.Instance.GetHero();
        srs = hero.bodyRoot.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sr in srs)
        {
            sr.sortingOrder = 11;
            sr.sortingLayerName = "Characters";
        }
    }

    void Update()
    {
        _breakingTime -= Time.deltaTime;
        // Once the countdown passes zero this fires, and Destroy(this) in OnMyDestroy stops
        // further updates.
        if (_breakingTime < 0)
        {
            OnMyDestroy();
        }
    }

    public void SetAllZomibeStatic(bool Static)
    {
        foreach (Character cha in BattleScene.Instance.GetEnemies())
        {
            Zombie zombie = cha as Zombie;
            if (zombie != null)
            {
                if (Static)
                {
                    zombie.SetStatic();
                }
                else
                {
                    zombie.SetUnStatic();
                }
            }
        }
    }

    public void OnMyDestroy()
    {
        Hero hero = BattleScene.Instance.GetHero();
        if(_ExtraPrefab!=null)
        {
            // Keys are copied first because DestroyExtraPrefab removes entries from the dictionary
            // being walked.
            List<string> keys = new List<string>(_ExtraPrefab.Keys);
            foreach (string key in keys)
            {
                DestroyExtraPrefab(key);
            }
        }
        
        foreach (SpriteRenderer sr in srs)
        {
            sr.sortingOrder = 0;
            sr.sortingLayerName = "Characters";
        }
        // Only break zombies that still exist and are not dying get restored and damaged.
        List<Zombie> tmpBreakZombie = new List<Zombie>();
        foreach (Zombie zombie in BattleScene.Instance.currBreakZombie)
        {
            if (zombie != null && !zombie.Dying)
            {
                tmpBreakZombie.Add(zombie);
            }
        }
        foreach (Zombie zombie in tmpBreakZombie)
        {
            SpriteRenderer[] tmpSRS = zombie.bodyRoot.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in tmpSRS)
            {
                sr.sortingOrder = 0;
                sr.sortingLayerName = "Characters";
            }
            WeaponData currentweapon = hero.GetWeaponData(hero.weaponIndex);
            // Damage scales with weapon rate. Example: Damage 20 and Cooldown 0.5 give 20 * 10 /
            // 0.5 = 400.
            zombie.TakeDamage(currentweapon.Damage * 10f / currentweapon.Cooldown, currentweapon.AttackType);
        }
        SetAllZomibeStatic(false);
        BattleScene.Instance.isBreaking = false;
        hero.animator.SetBool("break", false);
        // Removes only this component; the GameObject it sits on stays.
        Destroy(this);
    }

    #region ExtraPrefablist

    public virtual void AddExtraPrefab(string PrefabPath,Vector3 pos,bool fliped,float delayTime = -1f,float lastTime = -1f, System.Action callback = null)
    {
        StartCoroutine(CoroutineDestroyExtraPrefab(PrefabPath, pos, fliped, delayTime, lastTime, callback));
    }

    /// <summary>
    /// Waits delayTime if positive, then borrows the prefab and places it under enemiesRoot. If the
    /// path is already live, the existing object is reused as is, without moving it. With a
    /// positive lastTime it returns the object after that wait and then runs the callback.
    /// Otherwise the object stays until DestroyExtraPrefab, and the callback runs right away.
    /// </summary>
    IEnumerator CoroutineDestroyExtraPrefab(string PrefabPath, Vector3 pos, bool fliped, float delayTime, float lastTime,System.Action callback)
    {
       
        if (delayTime > 0f)
        {
            yield return new WaitForSeconds(delayTime);
        }
        if (_ExtraPrefab == null)
        {
            _ExtraPrefab = new Dictionary<string, GameObject>();
        }
        GameObject go = null;
        if (!_ExtraPrefab.TryGetValue(PrefabPath, out go))
        {
            go = PoolManager.Instance.BorrowResource(PrefabPath);
            go.transform.parent = BattleScene.Instance.enemiesRoot;
            go.transform.localPosition = pos;
            if (fliped)
            {
                // Negative x scale mirrors the effect to match a flipped hero.
                go.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else
            {
                go.transform.localScale = Vector3.one;
            }
            _ExtraPrefab[PrefabPath] = go;
        }

        if (lastTime > 0f)
        {
            yield return new WaitForSeconds(lastTime);
            DestroyExtraPrefab(PrefabPath);
            if (callback != null)
            {
                callback();
            }
        }else if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Does nothing for a path that is not live, so calling it twice is harmless.
    /// </summary>
    public virtual void DestroyExtraPrefab(string PrefabPath)
    {
        GameObject go;
        if (_ExtraPrefab != null && _ExtraPrefab.TryGetValue(PrefabPath, out go))
        {
            _ExtraPrefab.Remove(PrefabPath);
            PoolManager.Instance.ReturnResource(PrefabPath, go);
        }
    }
    
    #endregion

}
