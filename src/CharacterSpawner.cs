using UnityEngine;

/// <summary>
/// Spawns its data's zombies (or traps, which the zombie table also describes) under parent once
/// the hero comes within reach of TriggerX: Count of them at (X, Y), one every Interval seconds.
/// </summary>
public class CharacterSpawner : MonoBehaviour
{
    public LevelSpawnerData data;
    public Transform parent;

    private int _spawned;
    private float _timer;

    void Update()
    {
        BattleScene scene = BattleScene.Instance;
        if (_spawned >= data.Count || scene.isComplete || scene.hero.transform.position.x < data.TriggerX)
        {
            return;
        }
        _timer -= Time.deltaTime;
        if (_timer > 0)
        {
            return;
        }
        _timer = data.Interval;
        _spawned++;
        GameObject go = PoolManager.Instance.BorrowResource(data.PrefabPath);
        parent.AttachChild(go.transform, false);
        go.transform.position = new Vector3(data.X, data.Y, 0);
        Trap trap = go.GetComponent<Trap>();
        if (trap != null)
        {
            trap.id = data.ZombieId;
            trap.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
            return;
        }
        Zombie zombie = go.GetComponent<Zombie>();
        zombie.id = data.ZombieId;
        zombie.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
    }
}
