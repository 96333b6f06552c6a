/*
 * A contact pickup that clones its Weapon prefab and makes the clone the default weapon of the
 * touching object's PlayerControl. Nothing is cloned when Weapon is unset or the target has no
 * PlayerControl.
 */
using UnityEngine;

namespace DevilDash
{
    class DefaultGunItem : ActiveOnContactItem
    {
        
        public Gun Weapon;
        public override void Apply(GameObject target)
        {
            base.Apply(target);
            if (Weapon != null)
            {
                PlayerControl character = target.GetComponent<PlayerControl>();
                if (character != null)
                {
                    Gun weapon = (Gun)Instantiate(Weapon);
                    character.DefaultWeapon = weapon;
                }
            }
        }
    }
}
