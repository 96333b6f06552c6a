/*
 * Applies the user's saved music or sound volume, chosen by audioType, to any AudioSource and
 * Slider on the same object, at start or whenever Adapt is called.
 */
using UnityEngine;
using UnityEngine.UI;
using DevilDash.Profiles;

namespace DevilDash {
class MusicAdapter : MonoBehaviour {

    public AudioType audioType;

    private float audioVolume {
        get {
            UserConfiguration config = DataManager.Current.profile.UserConfig;
            // Every type other than Music reads the sound volume.
            return audioType == AudioType.Music ? config.MusicVolume : config.SoundVolume;
        }
    }

    public void Adapt() {
        float volume = this.audioVolume;
        var source = GetComponent<AudioSource>();
        if (source != null) {
            source.volume = volume;
        }
        var slider = GetComponent<Slider>();
        if (slider != null) {
            slider.value = volume;
        }
    }
    
    public void Start() {
        Adapt();
    }

}


}
