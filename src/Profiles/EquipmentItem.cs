using System;

namespace DevilDash.Profiles
{
  /// <summary>
  /// A purchasable item worn in a slot.
  /// </summary>
  [Serializable]
  public class EquipmentItem : PurchasableItem
  {
    public string Slot;

    /// <summary>Equip it in its slot; false when the profile does not own it</summary>
    public bool EquipBy(Profile profile)
    {
      return profile.Inventory.Equip(this.Name, this.Slot);
    }
  }
}
