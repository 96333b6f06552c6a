/*
 * A contact pickup that, when its buff names a weapon, clones that weapon and gives the touching
 * object's BuffReceiver a clone of the buff that points at the new weapon.
 */
using UnityEngine;

namespace DevilDash
{
	class GunItem : ActiveOnContactItem
	{
		public GunBuff Buff;
		
		public override void Apply(GameObject target)
		{
			base.Apply (target);

			if(Buff.NewWeapon != null)
			{
				Gun weapon = (Gun)Instantiate(Buff.NewWeapon);

				// The buff is cloned so the configured Buff keeps its prefab reference, and only
				// the copy holds the new instance.
				GunBuff buff = (GunBuff)Buff.Clone ();
				buff.NewWeapon = weapon;
				BuffReceiver receiver = target.GetComponent<BuffReceiver>();
				if(receiver != null)
				  receiver.AddBuff(buff);
			}
			
		}
	}
}
