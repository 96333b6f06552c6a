/*
 * Places a background spawnee at the last x plus its left width.
 */
using UnityEngine;
using DevilDash.Common;

namespace DevilDash {

class BackgroundSpawner : TerrainSpawner {
    public override float XPosition(GameObject spawnee) {
        return spawnee.GetComponent<BaseSpawnee>().LeftWidth + _lastX;
    }
}

}
