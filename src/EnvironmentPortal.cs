/*
 * A trigger zone that asks the stage manager to change the environment, passing true, when an
 * object tagged Player enters it.
 */
using UnityEngine;

namespace DevilDash
{
	class EnvironmentPortal : MonoBehaviour {
		public void OnEnterPortal ()
		{
			StageManager.Current.ChangeEnvironment (true);
		}

		// When player enters trigger
		void OnTriggerEnter2D(Collider2D collider){
			if(collider.gameObject.tag == "Player"){
				OnEnterPortal();
			}
			
		}
	}
}
