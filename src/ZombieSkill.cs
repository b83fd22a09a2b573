/*
 * Update counts the interval down to Cast, which triggers the zombie's "skill" animation and
 * reports to it; castTime later, OnFinishCasting hands control back and may chain a combo. The
 * _casting flag pauses the interval countdown until OnFinishCasting or Return clears it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A skill mounted on a zombie. While its zombie chases, it casts every interval seconds (0 = only
/// as a combo): the zombie holds for castTime, then each combo skill may follow by its probability.
/// </summary>
public class ZombieSkill : MonoBehaviour
{
    public string id;
    public int ZombieSkillID;
    public Zombie zombie;
    public float interval;
    public float castTime = 1f;
    public List<ComboZombieSkill> _ComboZombieSkill;

    private GameObjectPool _pool;
    private float _timer;
    private float _castTimer;
    private bool _casting;

    public void Init(GameObjectPool pool, int zombieSkillId)
    {
        _pool = pool;
        ZombieSkillID = zombieSkillId;
        // The first cast comes a full interval after Init, not at once.
        _timer = interval;
        _casting = false;
    }

    void Update()
    {
        if (zombie == null || zombie.Dying)
        {
            return;
        }
        if (_casting)
        {
            _castTimer -= Time.deltaTime;
            if (_castTimer <= 0)
            {
                OnFinishCasting();
            }
            return;
        }
        // A skill also waits while any other skill of the same zombie is casting.
        if (interval <= 0 || zombie.castingSkill != null || zombie.attackMode != ZombieAttackMode.Attacking)
        {
            return;
        }
        _timer -= Time.deltaTime;
        if (_timer <= 0)
        {
            Cast();
        }
    }

    public void Cast()
    {
        _timer = interval;
        _casting = true;
        _castTimer = castTime;
        zombie.animator.SetTrigger("skill");
        zombie.OnCastSkill(this);
    }

    public void OnFinishCasting()
    {
        zombie.OnFinishSkill();
        // The zombie is told the skill ended even when this skill was not casting.
        if (!_casting)
        {
            return;
        }
        _casting = false;
        foreach (ComboZombieSkill combo in _ComboZombieSkill)
        {
            // Range(0, 100) yields 0 to 99, so _Probability 30 passes 30 of 100 rolls; only the
            // first passing combo casts.
            if (Random.Range(0, 100) < combo._Probability)
            {
                combo._zombieSkill.Cast();
                break;
            }
        }
    }

    public void Return()
    {
        _casting = false;
        _pool.Return(gameObject);
    }
}
