/*
 * Shield component that, while active, deals pure damage to each Monster entering its trigger and
 * can turn part of that monster's health into healing for the stage's character. ShieldUp and
 * ShieldDown play a sound and start an iTween scale animation, and ToggleShield routes to one of
 * them. Growing sets the active flag at once, while shrinking leaves the shield active until the
 * tween's oncomplete callback calls Deactive.
 */
using UnityEngine;
using DevilDash;
using DevilDash.Common;


namespace DevilDash{
	internal class ElectricShield : MonoBehaviour
	{
		/// <summary>
		/// Fractional healing carried between hits; only whole points are paid out.
		/// </summary>
		private float _lifeStealed;

		//Setting PublicVariable
		public AudioClip ShieldUpSfx;
		public AudioClip ShieldDownSfx;
		public bool ActiveStatus;
		public float LifeStealRate;
		public float TransformDuration = 1f;
		public int ShieldDamage = 100;
		public Vector3 ActiveScale = new Vector3(0.15f, 0.15f, 0.15f);

		//define functions
		void lifeSteal(Monster monster)
		{
			// With LifeStealRate 0.1 and monsters at 8 then 7 health, the pool goes 0.8 then 1.5;
			// RoundToInt gives 2 and leaves -0.5 to offset later gains.
			_lifeStealed += LifeStealRate * monster.health;

			if( _lifeStealed > 1f)
			{
				int healValue = Mathf.RoundToInt(_lifeStealed);

				_lifeStealed -= healValue;

				PlayerHealth playerHealth = StageManager.Current.Character.GetComponent<PlayerHealth>();

				playerHealth.Heal(healValue);
			}

		}

		void handleColision2D(GameObject gameObject)
		{
			//check electricshield active

			if(ActiveStatus)
			{
				Monster monster = gameObject.GetComponent<Monster>();

				if(monster != null)
				{
					// Life steal uses the monster's health before the hit lands.
					if (LifeStealRate > 0f && monster.health > 0)
						lifeSteal( monster );

					monster.Hurt(ShieldDamage,DamageType.Pure);

				}
			}
		}
			
		void toogleActive(bool active = true)
		{
			//for no change case
			if(active == ActiveStatus)
				return;

			// Activating first means hits count during the grow tween, and the shrink defers the
			// flag change to Deactive, which iTween calls by name when the tween completes.
			if(active)
			{
				Active ();

				//Transform action
				iTween.ScaleTo( gameObject, iTween.Hash("scale", ActiveScale, "time", TransformDuration) );
			}
			else
			{
				//Transform action
				iTween.ScaleTo( gameObject, iTween.Hash("scale", Vector3.zero, "time", TransformDuration, "oncomplete", "Deactive") );
			}
		}

		void Active() 
		{
			ActiveStatus = true;
		}

		void Deactive()
		{
			ActiveStatus = false;
		}

		//Define Events;
		public void OnTriggerEnter2D(Collider2D collider)
		{
			handleColision2D(collider.gameObject);
		}

		public void ShieldUp()
		{
			if( ! ActiveStatus)
			{
				SoundManager.Current.PlayOneShot(ShieldUpSfx, "Item", 1f);
				toogleActive(true);
			}
		}

		public void ShieldDown()
		{
			if(ActiveStatus )
			{
				SoundManager.Current.PlayOneShot(ShieldDownSfx, "Item", 1f);
				toogleActive(false);
			}
		}

		public void ToggleShield(bool active = true)
		{
			if(active)
			{
				ShieldUp();
			}
			else
			{
				ShieldDown();
			}
		}
	}
}
