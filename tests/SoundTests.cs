/*
 * Checks how SoundManager sets a played clip's volume from its tag, after first making the
 * DataManager that holds the user volume settings. Volumes reads back the one-shots played on a
 * named object, rounded to four places so float products match double literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace DevilDash.Tests
{
    public class SoundTests : EngineTest
    {
        static SoundTag Tag(string tag, float volume) => new SoundTag { Tag = tag, Volume = volume };

        static IEnumerable<double> Volumes(string source)
        {
            return GameObject.Find(source).GetComponent<AudioSource>().OneShots.Select(s => Math.Round(s.volume, 4));
        }

        [Fact]
        public void SoundPlaysAClipAtItsTagsVolumeWhileTimeStandsStill()
        {
            Make<DataManager>("Data");
            SoundManager sound = Sound(null, new() { Tag("Button", 0.5f) });
            var clip = new AudioClip { length = 1 };
            // At zero time scale the clip must still play, and playing must leave the scale at
            // zero.
            Time.timeScale = 0;
            sound.PlayIgnoreTimeScale(clip, "Button");

            AudioSource played = GameObject.Find("One shot audio").GetComponent<AudioSource>();
            Assert.Equal((clip, 0.5f), (played.clip, played.volume));
            Assert.Equal(0, Time.timeScale);
        }

        [Fact]
        public void VolumeTakesMusicTagsFirstThenSoundTagsTimesUserVolumeAndScale()
        {
            DataManager data = Make<DataManager>("Data");
            data.profile.UserConfig.MusicVolume = 0.8f;
            data.profile.UserConfig.SoundVolume = 0.4f;
            // Theme is in both lists and the music entry wins, unscaled: 0.5 × 0.8 = 0.4. Gun at
            // weight 2 gives 0.5 × 2 × 0.4 × 0.5 = 0.2. The unknown and untagged calls give 0.4 ×
            // 0.5 = 0.2, and the null clip plays nothing.
            SoundManager sound = Sound(new() { Tag("Theme", 0.5f) }, new() { Tag("Gun", 0.5f), Tag("Theme", 0.9f) });
            sound.SoundScale = 0.5f;
            var clip = new AudioClip();
            sound.PlayOneShot(clip, "Theme");
            sound.PlayOneShot(clip, "Gun", 2);
            sound.PlayOneShot(clip, "Unknown");
            sound.PlayOneShot(clip);
            sound.PlayOneShot(null, "Gun");

            Assert.Equal(new[] { 0.4 }, Volumes("Music"));
            Assert.Equal(new[] { 0.2, 0.2, 0.2 }, Volumes("Sound"));
        }
    }
}
