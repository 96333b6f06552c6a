/*
 * While active, this buff widens the target's VacuumCollector reach by BonusDistance, and on
 * removal it adds the negative amount to undo it.
 */
using UnityEngine;
using System;

namespace DevilDash
{
    [Serializable]
    public class MagnetBuff : BaseBuff
    {
        public float BonusDistance = 10.0f;

        void ModifyVacuumDistance(GameObject target, float amount)
        {
            VacuumCollector vc = target.GetComponent<VacuumCollector>();
            if(vc != null)
            {
                vc.VacuumDistance += amount;
            }
        }

        public override void OnBuffAdded(GameObject target)
        {
            base.OnBuffAdded(target);

            ModifyVacuumDistance(target, BonusDistance);
        }

        public override void OnBuffRemoved(GameObject target)
        {
            base.OnBuffRemoved(target);

            ModifyVacuumDistance(target, -BonusDistance);
        }
        public override void OnBeReplacedBuff(GameObject target, BaseBuff newBuff)
        {
            base.OnBeReplacedBuff(target, newBuff);

            // The old bonus is taken off before the new one is added, so the distance is base plus
            // one bonus: base 5 with bonuses of 10 and then 15 ends at 20, not 30.
            OnBuffRemoved(target);
            newBuff.OnBuffAdded(target);
        }
    }
}
