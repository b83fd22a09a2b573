/*
 * Lazily creates one PoolManager that maps each resource path to its own GameObjectPool.
 * BorrowResource builds a path's pool on first use, so no path needs registering beforehand.
 * ReturnResource expects that pool to exist already, so an object must first be borrowed under the
 * same path it is returned with.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool per resource path. Objects are borrowed from Resources by path and go back inactive.
/// </summary>
public class PoolManager
{
    /// <summary>
    /// Resource paths of pooled effects and gold loot; each one serves as a pool key.
    /// </summary>
    public static string GoldFilePath = "Prefab/Loot/Gold";
    public static string AddBloodFilePath = "Prefab/Effect/AddBlood";
    public static string BombAnimFilePath = "Prefab/Effect/Grenades";
    public static string changeWeaponAmmoPrefab = "Prefab/Effect/ChangeAmmo";
    public static string FrozenFilePath = "Prefab/Effect/Frozen";
    public static string HeadBoomFilePath = "Prefab/Effect/HeadBoom";
    public static string Hit_fly_1_a2FilePath = "Prefab/Effect/Hit_fly_1_a2";
    public static string Hit_fly_1_aFilePath = "Prefab/Effect/Hit_fly_1_a";
    public static string Hit_fly_1FilePath = "Prefab/Effect/Hit_fly_1";
    public static string Hit_fly_effectFilePath = "Prefab/Effect/Hit_fly_effect";
    public static string ResurrectionFighterFilePath = "Prefab/Effect/ResurrectionFighter";
    public static string ResurrectionFilePath = "Prefab/Effect/Resurrection";
    public static string ZombieAppearFilePath = "Prefab/Effect/ZombieAppear";
    public static string ZombieBreak1FilePath = "Prefab/Effect/ZombieBreak1";
    public static string ZombieBreak2FilePath = "Prefab/Effect/ZombieBreak2";
    public static string ZombieBreak3FilePath = "Prefab/Effect/ZombieBreak3";
    public static string ZombieSleepFilePath = "Prefab/Effect/ZombieSleep";

    private static PoolManager _instance;
    public static PoolManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PoolManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Public, so callers can hand a path's pool on, as MechControl does after borrowing. An entry
    /// exists only once its path has been borrowed.
    /// </summary>
    public Dictionary<string, GameObjectPool> _resourcePool = new Dictionary<string, GameObjectPool>();

    public GameObject BorrowResource(string path)
    {
        GameObjectPool pool;
        if (!_resourcePool.TryGetValue(path, out pool))
        {
            pool = new GameObjectPool(path);
            _resourcePool[path] = pool;
        }
        return pool.Borrow();
    }

    public void ReturnResource(string path, GameObject go)
    {
        // Throws KeyNotFoundException for a path that was never borrowed.
        _resourcePool[path].Return(go);
    }
}
