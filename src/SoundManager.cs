/*
 * Singleton that plays clips on two tagged global audio sources, scaling each clip's volume by a
 * per-tag factor, the user's saved music or sound volume, and an inspector-set scale. Awake
 * registers the instance and builds both tag lookups, so playback before Awake has no dictionaries
 * to read. The volume setters write the user profile and ask DataManager for a debounced save.
 */
using UnityEngine;
using System.Collections.Generic;
using DevilDash.Common;

namespace DevilDash {
class SoundManager : MonoBehaviour {

    private static SoundManager _instance;

	private AudioSource _musicSource;
	private AudioSource _soundSource;
    public float SoundScale = 1;
    public float MusicScale = 1;

    private static string GLOBAL_MUSIC_SOURCE_TAG = "GlobalMusicSource";
    private static string GLOBAL_SOUND_SOURCE_TAG = "GlobalSoundSource";

	public List<SoundTag> SoundTags;
    Dictionary<string, float> SoundTagDict;

    public List<SoundTag> MusicTags;
    Dictionary<string, float> MusicTagDict;

    public static SoundManager Current {
        get { return _instance; }
    }

    public AudioSource MusicSource {
        get {
            // Found by tag on first use and cached; it is looked up again if the cached source is
            // destroyed, because Unity's null test then holds.
            if (_musicSource == null) {
                _musicSource = GameObject.FindGameObjectWithTag(GLOBAL_MUSIC_SOURCE_TAG).GetComponent<AudioSource>();
            }
            return _musicSource;
        }
    }

    public AudioSource SoundSource {
        get {
            if (_soundSource == null) {
                _soundSource = GameObject.FindGameObjectWithTag(GLOBAL_SOUND_SOURCE_TAG).GetComponent<AudioSource>();
            }
            return _soundSource;
        }
    }
    public float UserSoundVolume {
        get { return DataManager.Current.profile.UserConfig.SoundVolume; }
        set {
            DataManager.Current.profile.UserConfig.SoundVolume = value;
            DataManager.Current.Debounce("SaveProfile", 1f);
        }
    }

    public float UserMusicVolume {
        get { return DataManager.Current.profile.UserConfig.MusicVolume; }
        set {
            DataManager.Current.profile.UserConfig.MusicVolume = value;
            // The music change reaches the music source at once, while sound volume is only read
            // per clip in volumeFor.
            MusicSource.audio.volume = value;
            DataManager.Current.Debounce("SaveProfile", 1f);
        }
    }


    private void Awake() {
        _instance = this;

        MusicTagDict = MusicTags.CastToList<SoundTag, IDictionaryEntriable<string, float>>().ToDictionary<string, float>();
        SoundTagDict = SoundTags.CastToList<SoundTag, IDictionaryEntriable<string, float>>().ToDictionary<string, float>();
    }

    /// <summary>
    /// Music tags win over sound tags if a tag is in both. Example: music tag factor 0.5, user
    /// music volume 0.8 and MusicScale 1 give 0.4. Null and unknown tags use the plain sound volume
    /// times SoundScale.
    /// </summary>
    private float volumeFor(string tag) {
        if (tag == null) return UserSoundVolume * SoundScale;
        if (MusicTagDict.ContainsKey(tag)) return MusicTagDict[tag] * UserMusicVolume * MusicScale;
        if (SoundTagDict.ContainsKey(tag)) return SoundTagDict[tag] * UserSoundVolume * SoundScale;
        return UserSoundVolume * SoundScale;
    } 
    public void PlayOneShot(AudioClip clip, string tag=null, float volumeScale=1) {
        if (clip == null) return;

        // A null tag goes straight to the sound source, since a Dictionary lookup throws on a null
        // key.
        if (tag == null) {
            SoundSource.PlayOneShot(clip, volumeFor(tag) * volumeScale);
            return;
        }

        if (MusicTagDict.ContainsKey(tag)) {
            MusicSource.PlayOneShot(clip, volumeFor(tag) * volumeScale);
        } else {
            SoundSource.PlayOneShot(clip, volumeFor(tag) * volumeScale);
        }
    }


    /// <summary>
    /// Time scale is forced to 1 only for this call and then restored; the clip plays at the music
    /// source's position on a temporary object.
    /// </summary>
    public void PlayIgnoreTimeScale(AudioClip clip, string tag = null, float volumeScale = 1) {
        var originalTimeScale = Time.timeScale;
        Time.timeScale = 1;
        AudioSource.PlayClipAtPoint(clip, this.MusicSource.transform.position, volumeFor(tag) * volumeScale);
        Time.timeScale = originalTimeScale;
    }
}



}
