/*
 * Lays terrain pieces end to end. _lastX tracks the right edge of the last piece, and a new piece
 * spawns when that edge is less than TriggerDistance ahead of the character. Each piece is placed
 * so that its left edge meets _lastX. ResetState clears the children and moves _lastX back to the
 * start point, which is fixed or relative to the character.
 */
using UnityEngine;
using DevilDash.Common;

namespace DevilDash
{
	class TerrainSpawner : BaseSpawner
	{
		public float TriggerDistance = 30;
		
		[System.Serializable]
		public class SpawningStart
		{
			public enum SpawningStartType {
				PlayerPosition,
				Fixed
			}
			
			public SpawningStartType StartType;
			public float XDifference;
		}
		
		public SpawningStart StartConfig;

		/// <summary>
		/// This value is used only until ResetState runs in Start.
		/// </summary>
		protected float _lastX = -10;

		private float _startPosition()
		{
			if(StartConfig.StartType == SpawningStart.SpawningStartType.PlayerPosition)
			{
                // Requires a character at reset time.
                return StartConfig.XDifference + StageManager.Current.Character.transform.position.x;
			}else 
			{
				return StartConfig.XDifference;
			}
		}

		public override bool ShouldSpawn()
		{
			if(StageManager.Current.Character == null)
			{
				return false;
			}

            Vector2 charPos = StageManager.Current.Character.transform.position;
            // With _lastX 50 and the character at 25, the distance is 25, which is under 30, so a
            // piece spawns; at most one piece spawns per frame, so a large gap is filled over
            // several frames.
            float distance = _lastX - charPos.x;
            return (distance < TriggerDistance) && base.ShouldSpawn();
		}

		public override float XPosition(GameObject spawnee)
		{
			// Places the pivot LeftWidth to the right of _lastX, so the piece's left edge lands on
			// _lastX.
			return spawnee.GetComponent<BaseSpawnee>().LeftWidth + _lastX;
		}

		public override GameObject Spawn (GameObject prototype)
		{
			GameObject spawnedTerrain = base.Spawn(prototype);
			if(spawnedTerrain != null)
			{
				// The next edge is the pivot plus RightWidth; a null spawn leaves _lastX
				// unchanged, so the check fires again next frame.
				_lastX = spawnedTerrain.transform.position.x + spawnedTerrain.GetComponent<BaseSpawnee>().RightWidth;
			}
			return spawnedTerrain;
		}

		public override void ResetState ()
		{
			base.ResetState ();
			// Runs after the base method has cleared the children.
			_lastX = _startPosition();
		}
	}
}
