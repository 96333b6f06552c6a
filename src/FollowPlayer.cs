/*
 * Each frame, moves this object to the stage character's position plus offset, but only along the
 * axes whose follow flag is set. Nothing moves while there is no character.
 */
using UnityEngine;

namespace DevilDash
{
	public class FollowPlayer : MonoBehaviour
	{
		public Vector3 offset;
		
		public bool followX = true;
		public bool followY = true;
		public bool followZ = false;
		
		// Update is called once per frame
		void Update ()
		{
			GameObject player = StageManager.Current.Character;
			if (player != null) {
				Vector3 pos = player.transform.position + offset;
				// Axes that are not followed keep this object's own coordinate, so with followZ
				// false a camera keeps its depth.
				Vector3 curPos = transform.position;
				
				// Set position
				if (followX)
					curPos.x = pos.x;
				
				if (followY)
					curPos.y = pos.y;
				
				if (followZ)
					curPos.z = pos.z;
				
				transform.position = curPos;
			}
		}
	}
}
