/*
 * A terrain spawnee with a serialized difficulty. After the base spawn handling, it asks each
 * EnvironmentAdapter on itself and its children to adapt.
 */
using DevilDash;
using UnityEngine;

namespace DevilDash
{
		internal class PlatformGroup : Terrain, IDifficultiable
		{
				[SerializeField]
				private int _difficulty;

				public int Difficulty {
						get {
								return _difficulty;
						}

						set {
								_difficulty = value;
						}
				}

				public override void OnSpawned ()
				{
						base.OnSpawned ();

						// GetComponentsInChildren also returns adapters on this object itself.
						EnvironmentAdapter[] adapters = GetComponentsInChildren<EnvironmentAdapter> ();
						foreach (EnvironmentAdapter a in adapters) {
								a.Adapt ();
						}
				}
		}
}
