/*
 * Trap whose trigger collider flips on and off, with its lightning particles shown and played
 * while on and hidden and stopped while off; touching objects go to the inherited collision
 * handler.
 */
using UnityEngine;
using DevilDash.Common;

namespace DevilDash
{
	/// <summary>Activate and deactivate dangerous area repeatedly</summary>
	public class ElectricTrap : Trap
	{
		public float _time;

		public ParticleSystem[] ListLightingEffect; // light effect

		void Start()
		{
			gameObject.GetComponent<Collider2D>().isTrigger = true;

			// The first flip comes after 3 seconds and then every second, so a collider that
			// starts enabled is first switched off.
			InvokeRepeating ("ShowHideCollider", 3, 1);

		}


		void ShowHideCollider()
		{
			collider2D.enabled = !collider2D.enabled;

			if (collider2D.enabled) {
				foreach(ParticleSystem obj in ListLightingEffect) {
					obj.gameObject.SetActive(true);
					obj.Play();
				}
			} else {
				foreach(ParticleSystem obj in ListLightingEffect) {
					obj.gameObject.SetActive(false);

					obj.Stop();
				}
			}
		}

		//defines events here

		void OnTriggerEnter2D(Collider2D collider)
		{
			this.HandleCollisionWith(collider.gameObject);
		}
	}
}
