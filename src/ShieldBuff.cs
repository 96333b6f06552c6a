/*
 * Turns on every ElectricShield in the target and its children when added, and turns them off when
 * removed. Because it does not override replacement, replacing it leaves the shields as they are.
 */
using UnityEngine;
using System;

namespace DevilDash
{
    [Serializable]
    public class ShieldBuff : BaseBuff
    {
        void setShieldStatus(GameObject target, bool status)
        {
            ElectricShield[] shields = target.GetComponentsInChildren<ElectricShield>();
            foreach (var shield in shields)
            {
                shield.ToggleShield(status);
            }
        }

        public override void OnBuffAdded(GameObject target)
        {
            base.OnBuffAdded(target);

            setShieldStatus(target, true);
        }

        public override void OnBuffRemoved(GameObject target)
        {
            base.OnBuffRemoved(target);

            setShieldStatus(target, false);
        }
    }
}
