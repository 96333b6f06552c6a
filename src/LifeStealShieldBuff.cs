using UnityEngine;
using System;

namespace DevilDash
{
    [Serializable]
    class LifeStealShieldBuff : BaseBuff
    {
        public float LifeStealRate = 0.5f;

        public override void OnBuffAdded(GameObject target)
        {
            base.OnBuffAdded(target);
            ElectricShield[] shields = target.GetComponentsInChildren<ElectricShield>();
            foreach (var shield in shields)
            {
                // Added on add and subtracted on remove, so each add needs exactly one remove
                // to restore the rate.
                shield.LifeStealRate += LifeStealRate;
            }
        }

        public override void OnBuffRemoved(GameObject target)
        {
            base.OnBuffRemoved(target);
            ElectricShield[] shields = target.GetComponentsInChildren<ElectricShield>();
            foreach (var shield in shields)
            {
                shield.LifeStealRate -= LifeStealRate;
            }
        }
    }
}
