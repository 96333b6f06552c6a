/*
 * Picks a prefab from SpawningList whenever the spawner is allowed to, places it at an X, Y and
 * rotation that subclasses can override, parents it under this object and gives it a
 * distance-based destroyer. A choice goes from Choose to Filter (environment here, difficulty
 * added in subclasses) and then to a weighted random selector built from each BaseSpawnee's Rate.
 * That selector is cached and rebuilt only when the stage's environment or difficulty changes.
 * Start registers with StageManager and calls ResetState, which clears spawned children; each
 * frame, Update calls ShouldSpawn and then Spawn.
 */
using UnityEngine;
using System.Collections.Generic;
using DevilDash.Common;
using System.Linq;

namespace DevilDash
{
	public partial class BaseSpawner : MonoBehaviour
	{
		/// <summary>
		/// Chooses how FilterDifficulty compares a prefab's Difficulty with the current stage
		/// difficulty.
		/// </summary>
		public enum SpawningDifficultyType {
			LowerOrEqualTo,
			EqualTo,
			/// <summary>
			/// Keeps only prefabs at the highest difficulty not above the current one: with levels
			/// 1, 3 and 5 and a current difficulty of 4, only the level-3 prefabs remain.
			/// </summary>
			ClosestDown
		}
		
		public List<GameObject> SpawningList = new List<GameObject>();
		/// <summary>
		/// Becomes the destroyer's LeftValue once the spawnee's RightWidth is subtracted, so it
		/// sets how far left of the character an object may fall behind.
		/// </summary>
		public float DestroyDistance = -50;
		/// <summary>
		/// ShouldSpawn is true only while the current stage state is in this list, so an empty list
		/// means this spawner never spawns.
		/// </summary>
		public List<StageState> SpawnableState = new List<StageState>();
		
		public float MinY;
		public float MaxY;
		
		public float MinRotation;
		public float MaxRotation;
		
		public SpawningDifficultyType spawningDifficulty = SpawningDifficultyType.LowerOrEqualTo;
		
		/// <summary>
		/// Both are set only by Choose, and the selector is rebuilt only when a new condition
		/// replaces the cached one.
		/// </summary>
		private RandomSelector<GameObject> cachedSelector;
		private SpawnCondition cachedCondition;

		/// <summary>
		/// Adds a destroyer only when none exists, so a destroyer already on the object keeps its
		/// own settings.
		/// </summary>
		public static void AddDistanceSelfDestroyTo(GameObject spawnee, float leftDistance)
		{
			if(spawnee.GetComponent<DistanceSelfDestroyer>() == null)
			{
				DistanceSelfDestroyer destroyer = spawnee.AddComponent<DistanceSelfDestroyer>();
				destroyer.LeftThan = true;
				destroyer.LeftValue = leftDistance;
			}
		}
		
		public virtual float YPosition
		{
			get {
				// Float Random.Range includes both ends, so MinY equal to MaxY gives a fixed
				// height.
				return UnityEngine.Random.Range(MinY, MaxY);
			}
		}
		
		public virtual float Rotation
		{
			get {
				return UnityEngine.Random.Range(MinRotation, MaxRotation);
			}
		}

		public virtual float XPosition(GameObject spawnee)
		{
			return transform.position.x;
		}

		/// <summary>
		/// In every mode, prefabs without component X are dropped; only an enum value outside the
		/// three handled ones returns the list unfiltered.
		/// </summary>
		protected List<GameObject> FilterDifficulty<X>(List<GameObject> spawningList) where X : UnityEngine.Component, IDifficultiable
		{
			X difficulty;
			int current_difficulty = StageManager.Current.CurrentStage.Difficulty;

			if(spawningDifficulty == SpawningDifficultyType.LowerOrEqualTo)
			{
				return spawningList.Where(r => r.GetComponent<X>() != null && r.GetComponent<X>().Difficulty <= current_difficulty).ToList();
			}else if(spawningDifficulty == SpawningDifficultyType.EqualTo)
			{
				return spawningList.Where(r => r.GetComponent<X>() != null && r.GetComponent<X>().Difficulty == current_difficulty).ToList();
			}else if(spawningDifficulty == SpawningDifficultyType.ClosestDown)
			{
				// If no prefab is at or below the current difficulty, level stays int.MinValue and
				// the final Where returns an empty list.
				int level = int.MinValue;
				foreach(GameObject element in spawningList)
				{
					difficulty = element.GetComponent<X>();
					if(difficulty != null && difficulty.Difficulty > level && difficulty.Difficulty <= current_difficulty)
					{
						level = difficulty.Difficulty;
					}
				}
				return spawningList.Where(r => r.GetComponent<X>() != null && r.GetComponent<X>().Difficulty == level).ToList();
			}
			return spawningList;
		}
		
		public List<GameObject> FilterEnvironment<X>(List<GameObject> spawningList) where X : UnityEngine.Component, IEnvironmentFilterable
		{
			Environment current_env = StageManager.Current.CurrentStage.Environment;
			return spawningList.Where(r => r.GetComponent<X>() != null && r.GetComponent<X>().IsAvailableFor(current_env)).ToList();
		}

		protected virtual List<GameObject> Filter()
		{
			// Keeps prefabs whose BaseSpawnee accepts the current environment; subclasses feed
			// this result into FilterDifficulty.
			return FilterEnvironment<BaseSpawnee>(SpawningList);
		}

		protected virtual GameObject Choose()
		{
			Stage stage = StageManager.Current.CurrentStage;

			// The list is rebuilt on the first call or after the environment or difficulty
			// changes; otherwise the same weighted set is reused.
			if(cachedCondition == null || !cachedCondition.Equals(stage.Environment, stage.Difficulty))
			{
				cachedCondition = new SpawnCondition(stage.Environment, stage.Difficulty);
				List<GameObject> list = Filter();
				cachedSelector = new RandomSelector<GameObject>();
				foreach(GameObject element in list)
				{
					var spawn = element.GetComponent<BaseSpawnee>();
					if(spawn != null)
					{
						// Rate is the weight this prefab gets in the random selection.
						cachedSelector.Add(element, spawn.Rate);
					}
				}
			}
			
			// Returns null when nothing passed the filters, and Spawn then creates nothing.
			return cachedSelector.Count > 0 ? cachedSelector.Select() : null;
		}

		public virtual bool ShouldSpawn()
		{
			if(StageManager.Current.Character == null)
			{
				return false;
			}

			StageState nowState = StageManager.Current.CurrentStage.State;
			return SpawnableState.Contains( nowState );
		}

		public virtual GameObject Spawn(GameObject original, Vector2 position, float rotation)
		{
			Vector3 ori = original.transform.rotation.eulerAngles;
			// Keeps the prefab's own Z position and its X and Y angles, adding the rotation only
			// to the Z angle.
			GameObject spawned = Instantiate(original, new Vector3(position.x, position.y, original.transform.position.z), Quaternion.Euler(new Vector3(ori.x, ori.y, ori.z + rotation))) as GameObject;
			// Requires a BaseSpawnee on the prefab, as does the width lookup in Spawn.
			spawned.GetComponent<BaseSpawnee>().OnSpawned();
			return spawned;
		}

		public virtual GameObject Spawn(GameObject prototype = null)
		{
			// An explicit prototype skips filtering and the cached selector.
			GameObject chosen = prototype == null ? Choose() : prototype;
			if(chosen != null)
			{
				GameObject spawned = Spawn(chosen, new Vector2(XPosition(chosen), YPosition), Rotation);

				// With DestroyDistance -50 and a RightWidth of 5, the object is destroyed once it
				// is more than 55 units left of the character.
				AddDistanceSelfDestroyTo(spawned, DestroyDistance - spawned.GetComponent<BaseSpawnee>().RightWidth);
				
				// The parent is set after instantiation; the local Y is then raised by the
				// prefab's own world Y, and the local Z is set to the prefab's Z.
				spawned.transform.parent = transform;
				Vector3 ls = spawned.transform.localPosition;
				spawned.transform.localPosition = new Vector3(ls.x, ls.y + chosen.transform.position.y, chosen.transform.position.z);
				return spawned;
			}
			return null;
		}

		public virtual void ResetState ()
		{
			ClearChild ();
		}

		public void ClearChild()
		{
			// Destroy takes effect at the end of the frame, so the children can be walked while
			// they are being destroyed.
			foreach(Transform child in transform)
			{
				Destroy(child.gameObject);
			}
		}
		
		public void Update()
		{
			if(this.ShouldSpawn())
			{
				this.Spawn();
			}
		}
		
		public void Start()
		{
			// Registering comes before ResetState, whose subclass versions read the character's
			// position.
			StageManager.Current.SpawnerRegister(this);
			ResetState ();
		}
	}
}
