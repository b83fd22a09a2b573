using UnityEngine;

/// <summary>
/// The mech the player drives: it walks by the movement axes, fires its mounted gun, and fires its
/// main battery (a blast in front of it) with a cooldown.
/// </summary>
public class Mech : Character
{
    public bool shooting;
    public float mainBatteryCooldown;
    public float mainBatteryDamage;
    public Vector2 mainBatteryRange = new Vector2(6f, 1.5f);
    public Weapon weapon;

    public override void Init(GameObjectPool pool)
    {
        MechData data = DataManager.Mechs.GetObject(id);
        lifeMax = data.LifeMax * (1.0f + BattleScene.Instance.FightingBuff);
        moveSpeed = data.MoveSpeed;
        mainBatteryCooldown = data.MainBatteryCooldown;
        mainBatteryDamage = data.MainBatteryDamage;
        if (weapon == null)
        {
            AttachWeapon(DataManager.Weapons.GetObject(data.WeaponId));
            weapon = weaponMount.GetComponentInChildren<Weapon>();
        }
        base.Init(pool);
    }

    protected override void UpdateBehaviour()
    {
        Vector3 dir = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
        dir.Normalize();
        transform.position += dir * ActualMoveSpeed * Time.deltaTime;
        animator.SetBool("moving", dir.sqrMagnitude > 0);
        animator.SetBool("shooting", shooting);
    }

    public override void OnAttack()
    {
        weapon.Fire();
    }

    public void MainBatteryFire()
    {
        animator.SetTrigger("mainBattery");
        BattleScene.Instance.ShakeScreen(0, 0.05f, 0.3f, 2, true);
        foreach (Character enemy in BattleScene.Instance.GetEnemies())
        {
            Vector3 d = enemy.transform.position - transform.position;
            if (Flipped)
            {
                d.x = -d.x;
            }
            if (!enemy.Dying && d.x >= 0 && d.x <= mainBatteryRange.x && Mathf.Abs(d.y) <= mainBatteryRange.y)
            {
                enemy.TakeDamage(mainBatteryDamage * (1f + BattleScene.Instance.FightingBuff));
            }
        }
    }

    /// <summary>
    /// A wrecked mech puts the player back on foot.
    /// </summary>
    public override void OnDead()
    {
        BattleUIController.Instance.mechControl.GetOut();
    }
}
