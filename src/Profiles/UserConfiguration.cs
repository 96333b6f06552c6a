/*
 * Player volume settings with JSON round-tripping through Newtonsoft.Json; FromJson copies parsed
 * values onto this instance, so existing references see them.
 */
namespace DevilDash.Profiles {
  using System;
  using UnityEngine;
  using Newtonsoft.Json;

  /// <summary>User configuration</summary>
  [Serializable]
  public class UserConfiguration
  {
    public float MusicVolume = 1f;
    public float SoundVolume = 1f;

    public UserConfiguration() {
    }

    public void Clone(UserConfiguration obj)
    {
      this.MusicVolume = obj.MusicVolume;
      this.SoundVolume = obj.SoundVolume;
    }
    
    public string ToJson()
    {
      return JsonConvert.SerializeObject(this);
    }

    public void FromJson(string data)
    {
      try {
        var obj = JsonConvert.DeserializeObject<UserConfiguration>(data);
        if (obj != null) {
          this.Clone(obj);
        }
      }
      catch (Exception e) {
        // On a parse error the exception is logged and the current volumes are kept.
        Debug.LogError(e);
      }       
    }
  }
}
