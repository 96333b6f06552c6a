/*
 * Per-player save record kept in Unity PlayerPrefs under keys prefixed with "profile:", the Id and
 * a colon. Save writes scalar fields, up to RANK_CAPACITY ranking entries as indexed score and
 * timestamp keys, and the inventory and user configuration as JSON, then flushes. Reload reads the
 * same keys back with defaults and rebuilds the ranking through RankingTable.Rank. Load creates a
 * profile for an Id and reloads it, and LoadOrCreate saves a fresh profile when none exists. Clear
 * saves afterwards, as do Purchase and Equip when they succeed. Id must be set before any save or
 * load, since every key contains it.
 */
namespace DevilDash.Profiles
{

using System;
using UnityEngine;

/// <summary>
/// ユーザの現在位置、情報を記録するクラス
/// </summary>
/// <remarks>
/// Use PlayerPrefs as KVS(Key-Value store).
/// It's deepest layer to storaging contents persistently.
/// To inherit MonoBehaviour is not good for unit test, so that
/// does not profile lives without create instance.
/// </remarks>
[Serializable]
public class Profile
{
  public const string DEFAULT_PROFILE = "Player1";

  /// <summary>
  /// Written under the "version" key on each save; Reload does not read it back.
  /// </summary>
  public const string VESION = "1.0";
  private const string STORAGE_KEY = "profile";
  /// <summary>
  /// Upper bound on ranking entries written by Save and read by Reload.
  /// </summary>
  private const int RANK_CAPACITY = 10;

  /// <summary>
  /// Unix epoch origin for the timestamp helpers; its kind is unspecified, so no time zone
  /// conversion is applied.
  /// </summary>
  private static readonly DateTime baseDate =
      new DateTime(1970, 1, 1);
  
  /// <summary>Default constructor</summary>
  public Profile()
  {
  }

  /// <summary>Id</summary>
  public string Id { get; set; }

  /// <summary>Name</summary>
  public string Name { get; set; }

  /// <summary>Money</summary>
  public int Money { get; set; }

  /// <summary>Game count</summary>
  public int GameCount { get; set; }

  /// <summary>tutorial flag</summary>
  public bool Tutorial { get; set; }

  public RankingTable LocalRanking = new RankingTable(RANK_CAPACITY);
  public Inventory Inventory = new Inventory();
  public UserConfiguration UserConfig = new UserConfiguration();

  /// <summary>Convert date type to UnixTime</summary>
  public static float ToMilliseconds(System.DateTime dt)
  {
    // Converted to float because the timestamp is stored with PlayerPrefs.SetFloat; LoadDateTime
    // reverses it through FromMilliseconds.
    return (float)(dt - baseDate).TotalMilliseconds;
  }

  /// <summary>Convert UnixTime to datetime type</summary>
  public static System.DateTime FromMilliseconds(float value)
  {
    return baseDate.AddMilliseconds(value);
  }
  
  private string Prefix()
  {
    // For Id "Player1" and key "money" the stored key is "profile:Player1:money"; Exist builds the
    // same form by hand for "name".
    return "profile:" + this.Id + ":";
  }

  private void SaveInt(string key, int value)
  {
    PlayerPrefs.SetInt(Prefix() + key, value);
  }

  private void SaveString(string key, string value)
  {
    PlayerPrefs.SetString(Prefix() + key, value);
  }

  private void SaveFloat(string key, float value)
  {
    PlayerPrefs.SetFloat(Prefix() + key, value);
  }

  private void SaveBool(string key, bool value)
  {
    // Booleans are stored as 1 or 0, and LoadBool treats only a stored 1 as true.
    PlayerPrefs.SetInt(Prefix() + key, value ? 1 : 0);
  }

  private void SaveDateTime(string key, System.DateTime value)
  {
    PlayerPrefs.SetFloat(Prefix() + key, ToMilliseconds(value));
  }

  private int LoadInt(string key, int defaultValue = 0)
  {
    return PlayerPrefs.GetInt(Prefix() + key, defaultValue);
  }

  private string LoadString(string key, string defaultValue = "")
  {
    return PlayerPrefs.GetString(Prefix() + key, defaultValue);
  }

  private float LoadFloat(string key, float defaultValue = 0)
  {
    return PlayerPrefs.GetFloat(Prefix() + key, defaultValue);
  }

  private bool LoadBool(string key, bool defaultValue = false)
  {
    return PlayerPrefs.GetInt(Prefix() + key,
        defaultValue ? 1 : 0) == 1;
  }

  private DateTime LoadDateTime(string key)
  {
    // A missing key reads as 0, which maps back to the epoch.
    return FromMilliseconds(PlayerPrefs.GetFloat(Prefix() + key));
  }
  
  /// <summary>
  /// Save this profile information to persistent layer.
  /// </summary>
  /// <example>
  /// Profile profile = Profile.Load(Profile.DEFAULT_PROFILE);
  /// profile.Name = "NewName";
  /// profile.Save();
  /// </example>
  public Profile Save()
  {
    // Exist judges a profile present by a non-empty stored name, so a profile saved with an empty
    // Name counts as absent.
    SaveString("name", this.Name);
    SaveInt("money", this.Money);
    SaveInt("game_count", this.GameCount);
    SaveBool("tutorial", this.Tutorial);

    // At most RANK_CAPACITY entries are written, and the count key tells Reload how many indexed
    // keys to read.
    var count = Math.Min(this.LocalRanking.Ranks.Count, RANK_CAPACITY);
    SaveInt("local_rank_count", count);
    for (var i = 0; i < count; i++) {
      SaveInt("local_rank_score_" + i, this.LocalRanking.Ranks[i].Score);
      SaveDateTime("local_rank_created_at_" + i, this.LocalRanking.Ranks[i].CreatedAt);
    }

    SaveString("local_inventory", this.Inventory.ToJson());
    SaveString("user_config", this.UserConfig.ToJson());
    SaveString("version", VESION);
    // Flushes PlayerPrefs to disk; the Set calls above only change the in-memory store.
    PlayerPrefs.Save();
    return this;
  }

  /// <summary>
  /// Reload persistent layer
  /// </summary>
  /// <example>
  /// Profile profile = Profile.Load(Profile.DEFAULT_PROFILE);
  /// profile.Reload();
  /// </example>
  public Profile Reload()
  {
    this.Name = LoadString("name", string.Empty);
    this.Money = LoadInt("money", 0);
    this.GameCount = LoadInt("game_count", 0);
    this.Tutorial = LoadBool("tutorial", false);

    // The stored count is capped again, so Reload never reads more than RANK_CAPACITY entries.
    var count = Math.Min(LoadInt("local_rank_count", 0), RANK_CAPACITY);
    this.LocalRanking = new RankingTable(count);
    for (var i = 0; i < count; i++) {
      var rank = new RankingInfo(0) {
        Score = LoadInt("local_rank_score_" + i, 0),
      };
      try {
        // AddMilliseconds throws an ArgumentException subtype when the result leaves the DateTime
        // range, and such an entry gets the current time instead.
        rank.CreatedAt = LoadDateTime("local_rank_created_at_" + i);
      }
      catch (ArgumentException) {
        rank.CreatedAt = System.DateTime.Now;
      }
      // Rank places each entry by score instead of appending, so the order comes from the scores
      // rather than the key indices.
      this.LocalRanking.Rank(rank);
    }
    
    // A null parse result leaves the current contents in place; on a parse exception Inventory
    // clears both dictionaries, while UserConfiguration keeps its values.
    this.Inventory.FromJson(LoadString("local_inventory", string.Empty));
    this.UserConfig.FromJson(LoadString("user_config", string.Empty));
    return this;
  }

  /// <summary>Clear profile and remove whole items from inventory</summary>
  public Profile Clear()
  {
    // Only the ranking and inventory are reset; name, money, counters and settings stay and are
    // saved again.
    this.LocalRanking.Clear();
    this.Inventory.Clear();
    this.Save();
    return this;
  }

  /// <summary>Purchase item</summary>
  public bool Purchase(PurchasableItem merchandise)
  {
    // PurchaseBy decides success and applies the changes, and the profile is saved only when it
    // returns true.
    if (merchandise.PurchaseBy(this)) {
      this.Save();
      return true;
    } 
    else {
      return false;
    }
  }

  /// <summary>Equip item</summary>
  public bool Equip(EquipmentItem equipment)
  {
    if (equipment.EquipBy(this)) {
      this.Save();
      return true;
    } 
    else {
      return false;
    }
  }

  /// <summary>
  /// Load profile instance from user profile
  /// </summary>
  public static Profile Load(string id)
  {
    // Id is set before Reload because every key is built from it.
    var profile = new Profile() { Id = id };
    return profile.Reload();
  }
  
  /// <summary>
  /// Check exist user profile to empty username
  /// </summary>
  public static bool Exist(string id)
  {
    // Reads the raw key directly, which must match Prefix() plus "name".
    return !string.IsNullOrEmpty(PlayerPrefs.GetString("profile:" + id + ":name"));
  }

  public static Profile LoadOrCreate(string id)
  {
    if (Exist(id)) {
      return Profile.Load(id);
    }
    else {
      // A new profile gets its id as Name and Tutorial turned on, and is saved at once, so Exist
      // reports it afterwards whenever the id is non-empty.
      var profile = new Profile() {
        Id = id,
        Name = id,
        Money = 0,
        Tutorial = true,
      };
      return profile.Save();
    }
  }
}
}
