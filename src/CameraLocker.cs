/*
 * A trigger zone that tells the stage manager to stop the camera following the character when an
 * object tagged Player enters it.
 */
using UnityEngine;

namespace DevilDash
{
	class CameraLocker : MonoBehaviour {
		public void OnEnterCameraLocker ()
		{
			StageManager.Current.SetCameraFollow (false);
		}

		void OnTriggerEnter2D(Collider2D collider){
			if(collider.gameObject.tag == "Player"){
				OnEnterCameraLocker();
			}
		}
	}
}
