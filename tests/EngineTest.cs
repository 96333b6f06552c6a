/*
 * Gives each test a reset EngineHost, a PlayerPrefs file of its own and an unpaused game. The
 * helpers build objects, step frames and set up either the menu or a bare stage. Parallel runs are
 * turned off for the assembly because EngineHost, PlayerPrefs and Pauser are static and shared by
 * every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DevilDash.Profiles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DevilDash.Tests
{
    /// <summary>Each test starts with an empty engine and its own PlayerPrefs file.</summary>
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// A new GUID for each test instance, so no test reads prefs another test saved; Dispose
        /// deletes the file.
        /// </summary>
        readonly string prefs = Path.Combine(Path.GetTempPath(), "devildash-" + Guid.NewGuid() + ".json");

        protected EngineTest()
        {
            EngineHost.Reset();
            EngineHost.PlayerPrefsPath = prefs;
            Pauser.paused = false;
        }

        public void Dispose()
        {
            EngineHost.Reset();
            Pauser.paused = false;
            File.Delete(prefs);
        }

        /// <summary>Rereads PlayerPrefs from the file, as a new start of the program does.</summary>
        internal void Restart()
        {
            EngineHost.PlayerPrefsPath = prefs;
        }

        internal static void Run(float seconds)
        {
            // Fixed 0.02 s frames. The 1e-4 margin stops float drift from adding a frame: Run(1)
            // is 50 frames, Run(0.02f) is one and Run(4.1f) is 205.
            for (float t = 0; t < seconds - 1e-4f; t += 0.02f) EngineHost.Frame(0.02f);
        }

        /// <summary>A new object with the script, set up before it wakes.</summary>
        internal static T Make<T>(string name, Action<T> setup = null) where T : Component, new()
        {
            var gameObject = new GameObject(name);
            // The object stays inactive while the script is added and set up, so it wakes only at
            // SetActive(true), with setup already done.
            gameObject.SetActive(false);
            T script = gameObject.AddComponent<T>();
            setup?.Invoke(script);
            gameObject.SetActive(true);
            return script;
        }

        internal static T Child<T>(Component parent, string name) where T : Component, new()
        {
            var gameObject = new GameObject(name);
            gameObject.transform.SetParent(parent.transform, false);
            return gameObject.AddComponent<T>();
        }

        internal static T Prefab<T>(string name, Action<T> setup = null) where T : Component, new()
        {
            T script = EngineHost.Prefab(new GameObject(name)).AddComponent<T>();
            setup?.Invoke(script);
            return script;
        }

        internal static Sprite Sprite(float width)
        {
            return new Sprite { Size = new Vector2(width, 1) };
        }

        internal static SoundManager Sound(List<SoundTag> music = null, List<SoundTag> sound = null)
        {
            Make<AudioSource>("Music", s => s.tag = "GlobalMusicSource");
            Make<AudioSource>("Sound", s => s.tag = "GlobalSoundSource");
            return Make<SoundManager>("SoundManager", s => { s.MusicTags = music ?? new(); s.SoundTags = sound ?? new(); });
        }

        internal static void Play(params string[] commands)
        {
            // Commands.Run gives "" when a command succeeds; any other result fails the test.
            foreach (string command in commands) Assert.Equal("", Commands.Run(command));
        }

        internal static void Menu()
        {
            Scenes.Register();
            EngineHost.LoadFirstScene();
            Play("wait 0.04");
        }

        internal static Profile Saved()
        {
            return Profile.Load(Profile.DEFAULT_PROFILE);
        }

        internal static string Label(string name)
        {
            return GameObject.Find(name).GetComponent<Text>().text;
        }

        /// <summary>
        /// The few objects a run stands on, without loading a scene: data, sound, a character
        /// "Character" with health and buffs, three hearts, the money text, the stage.
        /// </summary>
        internal static StageManager Stage()
        {
            Make<DataManager>("Data");
            Sound();
            Make<PlayerHealth>("Character", h => h.tag = "Player").gameObject.AddComponent<BuffReceiver>();
            PlayerHealthDisplayer hearts = Make<PlayerHealthDisplayer>("Hearts", h => h.tag = "PlayerHealthUI");
            for (int i = 1; i <= 3; i++) Child<Image>(hearts, i.ToString());
            Make<Text>("Money", t => t.tag = "CoinScore");
            return Make<StageManager>("Stage");
        }
    }
}
