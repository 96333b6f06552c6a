/*
 * A trigger zone that sets the current stage's State to its configured value when an object tagged
 * Player enters it.
 */
using UnityEngine;

namespace DevilDash
{
	class EnvironmentSwitcher : MonoBehaviour {
		public StageState state;

		public void SetEnvironment () {
			StageManager.Current.CurrentStage.State = state;
		}

		void OnTriggerEnter2D(Collider2D collider){
			if(collider.gameObject.tag == "Player"){
				SetEnvironment();
			}
			
		}
	}
}
