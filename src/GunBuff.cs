/*
 * While active, this buff sets the player's primary weapon to NewWeapon, and it clears the weapon
 * on removal; targets without PlayerControl are left alone.
 */
using UnityEngine;
using System;

namespace DevilDash
{
    [Serializable]
    public class GunBuff : BaseBuff
    {
        public Gun NewWeapon;

        public override void OnBuffAdded(GameObject target)
        {
            base.OnBuffAdded(target);

            if (NewWeapon != null)
            {
                var player = target.GetComponent<PlayerControl>();
                if (player != null)
                {
                    player.PrimaryWeapon = NewWeapon;
                }
            }
        }

        public override void OnBuffRemoved(GameObject target)
        {
            base.OnBuffRemoved(target);

            {
                var player = target.GetComponent<PlayerControl>();
                if (player != null)
                {
                    // The weapon is cleared even when NewWeapon was null and nothing was set on
                    // add.
                    player.PrimaryWeapon = null;
                }
            }

        }

        public override void OnBeReplacedBuff(GameObject target, BaseBuff newBuff)
        {
            base.OnBeReplacedBuff(target, newBuff);

            // On replacement the old weapon is cleared first and the new buff's weapon is set
            // after, so the newer weapon is kept.
            OnBuffRemoved(target);
            newBuff.OnBuffAdded(target);
        }
    }
}
