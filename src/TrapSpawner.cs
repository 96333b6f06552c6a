/*
 * Places traps at increasing X positions. At reset, _nextX starts a random distance ahead of the
 * character; each spawn uses _nextX and then moves it on by a random MinDistance–MaxDistance. A
 * trap spawns once _nextX is within TriggerDistance ahead of the character, and candidates are
 * filtered by Trap difficulty.
 */
using UnityEngine;
using System.Collections.Generic;
using DevilDash.Common;

namespace DevilDash
{
	class TrapSpawner : BaseSpawner
	{
		public float TriggerDistance = 30f;
		public float MinDistance = 20f;
		public float MaxDistance = 100f;
		
		private float _nextX;
		
		public override float XPosition(GameObject spawnee)
		{
			return _nextX;
		}
		
		private float _nextDistance()
		{
			return Random.Range(MinDistance, MaxDistance);
		}
		
		protected override List<GameObject> Filter ()
		{
			return FilterDifficulty<Trap>(base.Filter());
		}

		public override bool ShouldSpawn ()
		{
			Vector2 charPos = StageManager.Current.Character.transform.position;
            float distance = _nextX - charPos.x;
            return (distance < TriggerDistance) && base.ShouldSpawn();
		}

		public override GameObject Spawn (GameObject prototype)
		{
			var ret = base.Spawn (prototype);
			// _nextX moves on even when nothing was spawned, which leaves a gap.
			_nextX += _nextDistance();
			return ret;
		}

		public override void ResetState ()
		{
			base.ResetState ();
			// With the character at 0 and a range of 20–100, the first trap is somewhere between
			// 20 and 100.
			_nextX = StageManager.Current.Character.transform.position.x + _nextDistance();
		}
	}
}
