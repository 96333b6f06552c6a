/*
 * A terrain spawner that leaves a random gap between MinDistance and MaxDistance before each
 * platform group and filters candidates by PlatformGroup difficulty.
 */
using UnityEngine;
using DevilDash.Common;
using System.Collections.Generic;

namespace DevilDash
{
    class PlatformGroupSpawner : TerrainSpawner
	{
		public float MinDistance;
		public float MaxDistance = 20;
        
        public override float XPosition(GameObject spawnee)
        {
            // With _lastX 40, LeftWidth 3 and a gap of 10, the group is placed at 53.
            return spawnee.GetComponent<BaseSpawnee>().LeftWidth + Random.Range(MinDistance, MaxDistance) + _lastX;
        }
        
        protected override List<GameObject> Filter()
        {
            return FilterDifficulty<PlatformGroup>(base.Filter());
        }
        
    }
}
