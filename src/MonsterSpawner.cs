/*
 * An interval spawner that, after the environment filter, keeps monsters whose Monster difficulty
 * fits the current stage under spawningDifficulty.
 */
using UnityEngine;
using System.Collections.Generic;
using DevilDash.Common;

namespace DevilDash
{
    class MonsterSpawner : IntervalSpawner 
    { 
		protected override List<GameObject> Filter ()
		{
			return FilterDifficulty<Monster>(base.Filter ());
		}
	}
}
