/*
 * A contact pickup that heals the touching object's PlayerHealth by amount, when it has one.
 */
using UnityEngine;

namespace DevilDash
{
	public class HeathRecoverItem : ActiveOnContactItem
	{
		public int amount = 1;
		
		public override void Apply (GameObject target)
		{
			base.Apply (target);
			PlayerHealth ph = target.GetComponent<PlayerHealth>();
			if(ph != null){
				ph.Heal(amount);
			}
		}
	}
}
