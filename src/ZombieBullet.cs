/*
 * Zombie projectile that can re-aim at its target on Init, keeping its speed but pointing at the
 * target, and that ignores flipping.
 */
using UnityEngine;

public class ZombieBullet : Bullet {

    public bool OrientationTarget;
    public Transform target;

    public override void Init(GameObjectPool _pool)
    {
        base.Init(_pool);
        if (OrientationTarget)
        {
            Vector3 distance = target.position - transform.position;
            distance.z = 0;
            distance.Normalize();

            moveSpeed = distance * moveSpeed.magnitude;
        }
    }

    public override void SetFlipped(bool flipped)
    {
        return;
    }
}
