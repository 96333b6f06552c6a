/*
 * A trigger zone that makes an object tagged Player invulnerable for Duration seconds when it
 * enters, provided it has a PlayerHealth.
 */
using UnityEngine;

namespace DevilDash
{
	class MakeCharacterInvulnerable : MonoBehaviour {

		public float Duration = 2.5f;

		void OnTriggerEnter2D(Collider2D collider){
			if(collider.gameObject.tag == "Player"){
				// The health component is looked up on the entering collider's own object.
				PlayerHealth healthComponent = collider.GetComponent<PlayerHealth>();
				if(healthComponent != null)
				  healthComponent.MakeInvulnerableFor(Duration);
			}
		}
	}
}
