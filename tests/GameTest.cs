using System.Linq;
using DevilDash.Profiles;
using UnityEngine;

namespace DevilDash.Tests
{
    /// <summary>Tests that run the "MainGame" scene of the start.</summary>
    public abstract class GameTest : EngineTest
    {
        internal static StageManager Game()
        {
            Random.seed = 1;
            Scenes.Register();
            Application.LoadLevel("MainGame");
            Play("wait 0.04");
            return StageManager.Current;
        }

        internal static GameObject Runner => StageManager.Current.Character;

        internal static Vector3 At {
            get { return Runner.transform.position; }
            set { Runner.transform.position = value; }
        }

        internal static T Character<T>() => Runner.GetComponent<T>();

        /// <summary>Holds the runner still on the entrance, where nothing reaches it for a while.</summary>
        internal static void Stop()
        {
            Character<PlayerControl>().maxSpeed = 0;
        }

        /// <summary>Saves the default profile holding the items, as the shop leaves it.</summary>
        internal static Profile Bought(params string[] items)
        {
            Profile profile = Profile.LoadOrCreate(Profile.DEFAULT_PROFILE);
            foreach (string item in items) profile.Inventory.Add(item);
            return profile.Save();
        }

        internal static T Find<T>() where T : Object => Object.FindObjectsOfType<T>()[0];

        /// <summary>A copy of the spawners' prefab of that name, placed off the runner.</summary>
        internal static GameObject Place(string name, float x, float y = 0)
        {
            GameObject prefab = Object.FindObjectsOfType<BaseSpawner>().SelectMany(s => s.SpawningList).First(p => p.name == name);
            return (GameObject)Object.Instantiate(prefab, At + new Vector3(x, y), Quaternion.identity);
        }

        /// <summary>Places a platform group ahead and puts its item on the runner.</summary>
        internal static GameObject Touch(string group, string item)
        {
            GameObject placed = Place(group, 10);
            placed.transform.Find(item).position = At;
            Play("wait 0.02");
            return placed;
        }
    }
}
