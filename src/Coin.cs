/*
 * A contact pickup that adds its value to the stage's Money after the base hide-and-effect
 * behaviour.
 */
using UnityEngine;

namespace DevilDash
{
		public class Coin : ActiveOnContactItem
		{
				public int value = 1;

				public override void Apply (GameObject target)
				{
						base.Apply (target);
						StageManager.Current.Money += value;
				}
		}
}
