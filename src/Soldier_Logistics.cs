/*
 * Non-attacking soldier movement and loot. Every half second it checks whether it has moved more
 * than 0.02 units, and if it hasn't, it drops its wander target. Each frame it may pick a new
 * random point, clamped to the hero's move area, and walks toward it. Any hit that passes the
 * defence check asks the base class for a fixed fifth of max life, whatever the incoming damage.
 */
using UnityEngine;

/// <summary>
/// Supply soldier that wanders inside the hero's move area instead of attacking, and drops its
/// damage loot each time a hit lands without killing it.
/// </summary>
public class Soldier_Logistics : Soldier
{
    private float _stayTime = 0.5f;
    private float _stayTimeTemp = 0.0f;
    private float _stayDelta = 0.02f;
    private Vector3 _lastPos;
    private Vector3 _curPos;
    private LootUnit _damageLoot = new LootUnit();

    public string damageLootPrefabPath;
    public int damageLootValue;
    public int damageLootCount;

    public override void InitData()
    {
        base.InitData();

        // Seeding _lastPos with the spawn point keeps the first stuck check from measuring against
        // the origin.
        _curPos = transform.position;
        _lastPos = _curPos;

        ////////////////damageLoot
        GameObject loot = PoolManager.Instance.BorrowResource(damageLootPrefabPath);
        // The loot object is borrowed only to set up its Loot component, and is returned to the
        // pool right after.
        _damageLoot.lootObj = loot;
        _damageLoot.lootCount = damageLootCount;
        _damageLoot.lootValue = damageLootValue;
        Loot typeLoot = loot.GetComponent<Loot>();
        typeLoot.Init(PoolManager.Instance._resourcePool[damageLootPrefabPath]);
        typeLoot.value = _damageLoot.lootValue;
        typeLoot.resourcePath = damageLootPrefabPath;
        PoolManager.Instance.ReturnResource(damageLootPrefabPath, loot);
    }

    public override void CheckAttackRange(Vector3 move)
    {
        _stayTimeTemp += Time.deltaTime;
        // Every 0.5 s, a move under 0.02 units in x and y counts as stuck and clears the target,
        // so a new one can be picked.
        if (_stayTimeTemp >= _stayTime)
        {
            _stayTimeTemp = 0.0f;
            _curPos = transform.position;
            Vector3 tmp = _curPos - _lastPos;
            tmp.z = 0.0f;
            if (tmp.magnitude <= _stayDelta)
            {
                _wanderTarget = null;
            }
            _lastPos = _curPos;
        }
        MoveRangeWander();
    }

    void MoveRangeWander()
    {
        if (!_wanderTarget.HasValue)
        {
            if (Random.value < wanderingProbability)
            {
                // The target lies up to 5 units away in x and y, kept 0.01 inside the hero's move
                // rect.
                Vector3 delta = Random.insideUnitSphere * 5;
                delta.z = 0;
                Vector3 t = this.transform.position + delta;
                Rect moveArea = BattleScene.Instance.hero.moveRange;
                t.x = Mathf.Clamp(t.x, moveArea.xMin + 0.01f, moveArea.xMax - 0.01f);
                t.y = Mathf.Clamp(t.y, moveArea.yMin + 0.01f, moveArea.yMax - 0.01f);
                t.z = 0.0f;
                _wanderTarget = t;
                UpdateFlipping(-delta);
            }
            else
            {
                return;
            }
        }
        Vector3 d = _wanderTarget.Value - this.transform.position;
        d.z = 0.0f;
        // Within about 0.32 units (squared distance 0.1) the target counts as reached and the
        // soldier stops.
        if (d.sqrMagnitude < 0.1f)
        {
            _wanderTarget = null;
            animator.SetBool("moving", false);
        }
        else
        {
            this.transform.position += d.normalized * this.ActualMoveSpeed * Time.deltaTime;
            animator.SetBool("moving", true);
        }
    }

    public override bool TakeDamage(float damage, int attackType = 0)
    {
        float factor = DataManager.GetAttackDefenceFactor(attackType, defenceType);
        // A zero or negative factor means this attack type can't hurt it.
        if (factor <= 0)
        {
            return false;
        }
        ///////////////吃僵榴榴特殊处理,火焰无效
        attackType = 0;
        // The incoming damage is not used; a soldier at full life would take five such hits if the
        // base applies them in full.
        bool wasHit = base.TakeDamage(lifeMax * 0.2f, attackType);
        if (wasHit)
        {
            // Loot drops only when the hit landed and did not kill the soldier.
            if (!Dying)
            {
                Vector3 p = this.transform.position;
                StartCoroutine(
                    LootObj(_damageLoot, p)
                    );
            }
            return true;
        }
        return false;
    }

}
