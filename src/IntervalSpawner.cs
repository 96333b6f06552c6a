/*
 * Spawns at random time intervals, always a fixed distance ahead of the character.
 */
using UnityEngine;

namespace DevilDash
{
    class IntervalSpawner : BaseSpawner 
    {
        public float LastTime;

        public float MinSpawningInterval = 2.0f;
		public float MaxSpawningInterval = 5.0f;

		public float TriggerDistance = 30.0f;
		
		public float SpawningInterval {
			get {
				// Returns a new random value on every read.
				return Random.Range(MinSpawningInterval, MaxSpawningInterval);
			}
		}
		
		public float PassedTime {
			get {
				return Time.time - LastTime;
			}
		}

        public override bool ShouldSpawn()
        {
            // The interval is drawn again each frame, so a spawn comes on the first frame whose
            // draw is below the elapsed time; waits therefore lean toward MinSpawningInterval.
            return (PassedTime > SpawningInterval && base.ShouldSpawn());
        }

		public override float XPosition (GameObject spawnee)
		{
			return StageManager.Current.Character.transform.position.x + TriggerDistance;
		}

		public override GameObject Spawn (GameObject prototype)
		{
			GameObject spawned = base.Spawn(prototype);
			// The timer restarts even when nothing was chosen and base.Spawn returned null.
			LastTime = Time.time;
			return spawned;
		}

	}
}
