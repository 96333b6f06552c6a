using UnityEngine;

namespace DevilDash
{
	/// <summary>
	/// Places the entrance piece the character lands on after each reset.
	/// </summary>
	class EnvironmentManager : MonoBehaviour
	{
		private static EnvironmentManager _instance;

		public static EnvironmentManager Current {
			get { return _instance; }
		}

		public GameObject EntrancePrototype;
		/// <summary>
		/// The entrance's place relative to StageManager.CHARACTER_SPAWN_LOCATION.
		/// </summary>
		public Vector3 EntranceOffset = new Vector3 (0, -3);

		private GameObject _entrance;

		void Awake ()
		{
			_instance = this;
		}

		/// <summary>
		/// Replaces the entrance placed before with a new one adapted to the stage's environment.
		/// </summary>
		public void SpawnEntrance ()
		{
			if (_entrance != null) {
				Destroy (_entrance);
			}
			_entrance = Instantiate (EntrancePrototype, StageManager.CHARACTER_SPAWN_LOCATION + EntranceOffset, Quaternion.identity) as GameObject;
			foreach (EnvironmentAdapter adapter in _entrance.GetComponentsInChildren<EnvironmentAdapter> ()) {
				adapter.Adapt ();
			}
		}
	}
}
