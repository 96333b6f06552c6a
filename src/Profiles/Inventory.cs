using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace DevilDash.Profiles
{
  /// <summary>
  /// Inventory for persistent item in game profile
  /// </summary>
	/// <remarks>
  /// To inherit MonoBehaviour is not good for unit test, so that
	/// does not inventory lives without profile.
	/// </remarks>
  public class Inventory
  {
    // Items container is <Name, Quantity>
    public Dictionary<string, int> Items = new Dictionary<string, int>();

    // Equipments container is <Slot, Name>
    // For example,
    // <"accessory1", "perfume">,
    // <"accessory2", null>,
    // <"suit", "sports_suit">
    public Dictionary<string, string> Equipments = new Dictionary<string, string>();

    /// <summary>Construct empty value</summary>
    public Inventory()
    {
    }

    /// <summary>Add an item to your inventory</summary>
    /// <remarks>Add item absolutely once, except for the caller gives negative value</remarks>
    /// <example>
    /// Profile profile = Profile.LoadOrCreate("Devil ;)");
    /// profile.Inventory.Add("vita_potion"); // 1
    /// profile.Inventory.Add("vita_potion", -1); // it nothing to do
    /// profile.Inventory.Add("vita_potion", 2); // 3
    /// </example>
    public int Add(string name, int quantity = 1) 
    {
      // Zero or negative quantities change nothing, but the current count is still returned.
      if (quantity > 0) {
        if (this.Items.ContainsKey(name)) {
          this.Items[name] += quantity;
        }
        else {
          this.Items[name] = quantity;
        }
      }
      // Returns the new total, for example 1 held plus 2 added returns 3.
      return this.Quantity(name);
    }

    /// <summary>Remove an item completely</summary>
    /// <example>
    /// Profile profile = Profile.Load("Devil ;)");
    /// User has vita_portion
    /// profile.Inventory.Remove("vita_potion");
    /// People don't have vita_potion
    /// profile.Inventory.Contains("vita_potion"); // false
    /// People don't have item what isn't you implemented
    /// profile.Inventory.Remove("who has this potion");
    /// </example>
    public int Remove(string name) 
    {
      int remain = 0;
      // Returns the quantity held before removal, or 0 if the item was absent. Slots that hold the
      // item are not cleared.
      if (this.Items.TryGetValue(name, out remain)) {
        this.Items.Remove(name);
      }
      return remain;
    }

    /// <summary>Remove quantity of the item</summary>
    /// <example>
    /// Profile profile = Profile.Load("Devil ;)");
    /// // User has vita_portion x 10
    /// profile.Inventory.Remove("vita_potion", 1); // 9
    /// profile.Inventory.Remove("vita_potion", 100); // out bounds, but users have possess zero
    /// profile.Inventory.Contains("vita_potion"); // false
    /// profile.Inventory.Remove("who has this potion");
    /// // mistake removing the thing, but it just returns zero because of nothing
    /// </example>
    public int Remove(string name, int quantity)
    {
      int count = 0;
      int remain = 0;
      if (this.Items.TryGetValue(name, out count)) {
        // The count is floored at zero. With 10 held, removing 1 leaves 9, and removing 100 leaves
        // 0.
        remain = count > quantity ? count - quantity : 0;        
        // Entries with a zero count are never kept, so Contains is true only when the quantity is
        // above zero.
        if (remain > 0) {
          this.Items[name] = remain;
        }
        else {
          this.Items.Remove(name);
        }
      }
      // Returns what is left, not the amount removed.
      return remain;
    }

    /// <summary>Clear inventory and remove all items</summary>
    /// <example>
    /// Profile profile = Profile.Load("Devil ;)");
    /// profile.Inventory.Clear();
    /// profile.Inventory.Items.Count; // 0
    /// profile.Inventory.Equipments.Count; // 0
    /// </example>
    public void Clear()
    {
      this.Items.Clear();
      // Equipment is cleared too, because Equip only accepts items present in Items.
      this.Equipments.Clear();
    }

    /// <summary>Check conditinal whether the specified item is exist</summary>
    /// <example>
    /// Profile profile = Profile.Load("Devil ;)");
    /// profile.Inventory.Add("potion");
    /// profile.Inventory.Contains("potion"); // true
    /// profile.Inventory.Remove("potion", 1); // 0
    /// profile.Inventory.Contains("potion"); // false
    /// </example>
    public bool Contains(string name)
    {
      return this.Items.ContainsKey(name);
    }

    /// <summary>Equip an item</summary>
    /// <remarks>To fail the caller have no equipment</remarks>
    /// <example>
    /// Profile profile = Profile.Load("Devil ;)");
    /// profile.Inventory.Items.Count; // 0
    /// // possess nothing
    /// People don't possess the glove
    /// profile.Inventory.Equip("glove", "yubi"); // failure
    /// profile.Inventory.Add("glove");
    /// profile.Inventory.Equip("glove", "yubi"); // okay
    /// </example>
    public bool Equip(string name, string slot)
    {
      // Equipping does not take the item out of Items. An occupied slot is overwritten, and one
      // item may fill several slots.
      if (this.Contains(name)) {
        this.Equipments[slot] = name;
        return true;
      }
      return false;
    }

    /// <summary>Unequip current equipment that slot has</summary>
    /// <example>
    /// Profile profile = Profile.Load("Devil ;)");
    /// profile.Inventory.Equipments.Count; // 0
    /// string current = profile.Inventory.Unequip("yubi"); // null
    /// profile.Inventory.Add("blue_eye");
    /// profile.Inventory.Equip("blue_eye", "yubi");
    /// current = profile.Inventory.Unequip("yubi"); // "blue_eye"
    /// current = profile.Inventory.Unequip("yubinuki"); // null
    /// </example>
    public string Unequip(string slot)
    {
      string name = null;
      // Returns the name that was in the slot, or null for an empty or unknown slot.
      if (Equipments.TryGetValue(slot, out name)) {
        Equipments.Remove(slot);
        return name;
      }
      return null;
    }

    /// <summary>Check whether the item is in current equipments</summary>
    /// <remarks>To check the item is worn or not evenif the profile own it</remarks>
    /// <example>
    /// Profile profile = Profile.Load("Devil ;)");
    /// profile.Inventory.Add("hat");
    /// profile.Inventory.Add("heat_armor");
    /// profile.Inventory.Equip("hat", "head");
    /// bool hatIsOn = profile.Inventory.IsEquipped("hat"); // true
    /// profile.Inventory.Equip("heat_armor", "head");
    /// hatIsOn = profile.Inventory.IsEquipped("hat"); // false
    /// </example>
    public bool IsEquipped(string name)
    {
      // Scans every slot and is true if any slot holds this name.
      return this.Equipments.ContainsValue(name);
    }

    /// <summary>Get current quantity of item</summary>
    /// <example>
    /// Profile profile = Profile.Load("Devil ;)");
    /// profile.Inventory.Quantity("money"); // 0
    /// profile.Inventory.Add("money", 100);
    /// profile.Inventory.Quantity("money"); // 100
    /// </example>
  	public int Quantity(string name)
    {
      int quantity = 0;
      if (Items.TryGetValue(name, out quantity)) {
        return quantity;
      }
      else {
        return 0;
      }
    }

    public void FromJson(string data)
    {
      try {
        // Json.NET fills the public Items and Equipments fields, and both dictionaries are
        // replaced whole. A null result leaves the current contents as they are.
        var result = JsonConvert.DeserializeObject<Inventory>(data);
        if (result != null) {
          this.Items = result.Items;
          this.Equipments = result.Equipments;
        }
      }
      catch (Exception e) {
        // Malformed data empties both containers after logging, so no partial inventory survives.
        Debug.LogError(e);
        this.Items.Clear();
        this.Equipments.Clear();
      } 
    }

    public string ToJson()
    {
      // Serializes Items and Equipments. Profile stores this string under "local_inventory".
      return JsonConvert.SerializeObject(this);
    }
  }
}
