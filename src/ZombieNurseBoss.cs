/*
 * Boss zombie that, after the normal update, moves directly away from its target while casting the
 * skill with id "runAway", flipping to match.
 */
using UnityEngine;

public class ZombieNurseBoss : Zombie {

    protected override void UpdateBehaviour()
    {
        base.UpdateBehaviour();
        if (target != null )
        {
            if (null != castingSkill && castingSkill.id.Equals("runAway"))
            {
                Vector3 move = this.transform.position - target.transform.position;
                move.z = 0;
                UpdateFlipping(-move);
                transform.position += move.normalized * ActualMoveSpeed * Time.deltaTime;
            }
        }
    }
}
