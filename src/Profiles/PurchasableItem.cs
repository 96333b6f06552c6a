using System;

namespace DevilDash.Profiles
{
  /// <summary>
  /// An item the shop sells; Name is the inventory name and the Name of the ActivableItem it
  /// stands for.
  /// </summary>
  [Serializable]
  public class PurchasableItem
  {
    public string Name;
    public string Description;
    public int Price;

    /// <summary>Take the price from the profile's money and add the item to its inventory</summary>
    /// <remarks>False, with nothing changed, when the money is short</remarks>
    public bool PurchaseBy(Profile profile)
    {
      if (profile.Money < this.Price) {
        return false;
      }
      profile.Money -= this.Price;
      profile.Inventory.Add(this.Name);
      return true;
    }
  }
}
