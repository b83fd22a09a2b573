/*
 * Spawner bullet: on Init it borrows one pooled Bullet per bulletGroup entry, copies its own stats
 * onto it at the entry's angle, then dies itself.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AngleBulletGroup
{
    public string bulletFilePath;
    public float angle;
}

public class Bullet_Group : Bullet{

    public AngleBulletGroup[] bulletGroup;
    public override void Init(GameObjectPool _pool)
    {
        base.Init(_pool);
        if (bulletGroup.Length <= 0)
        {
            // An empty group only logs. The bullet still dies below, so nothing is fired.
            Debug.Log("No bullet was attached to the group!");
        }
        foreach (AngleBulletGroup abg in bulletGroup)
        {
            Transform trans = PoolManager.Instance.BorrowResource(abg.bulletFilePath).transform;
            BattleScene.Instance.enemiesRoot.AttachChild(trans, false);
            trans.position = transform.position;
            trans.localEulerAngles = transform.localEulerAngles;
            trans.localScale = transform.localScale;
            // Replaces the copied rotation with the entry's angle around z. Since Bullet moves
            // along its own axes, this angle sets each child's direction.
            trans.rotation = Quaternion.AngleAxis(abg.angle, Vector3.forward);

            Bullet bullet = trans.GetComponent<Bullet>();

            bullet.moveSpeed = moveSpeed;
            bullet.attackType = attackType;
            bullet.hitSound = hitSound;
            bullet.damage = damage;
            bullet.maxDistance = maxDistance;
            bullet.FreezingTime = FreezingTime;
            bullet.Knockback = Knockback;
            bullet.damageRange = damageRange;
            bullet._weapon = _weapon;
            // The child is initialized with the pool its prefab path belongs to, so it returns to
            // the right pool later.
            bullet.Init(PoolManager.Instance._resourcePool[abg.bulletFilePath]);
            bullet.SetFlipped(flipped);
        }
        // The group object is only a launcher and ends as soon as its children are set up.
        Die();
    }
}
