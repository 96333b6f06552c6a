using UnityEngine;
using UnityEngine.UI;
using DevilDash.Profiles;

namespace DevilDash
{
	/// <summary>
	/// One row of the shop; Shop sets Item and Shop when it instantiates the row.
	/// </summary>
	public class ShopItem : MonoBehaviour
	{
		public PurchasableItem Item;
		public Shop Shop;

		public Text NameLabel;
		public Text PriceLabel;
		public Text StatusLabel;
		public Button BuyButton;
		public Button EquipButton;

		/// <summary>
		/// The item when it is equipment, else null.
		/// </summary>
		public EquipmentItem Equipment {
			get {
				return Item as EquipmentItem;
			}
		}

		/// <summary>
		/// Name, price, and the count owned with " worn" when equipped, e.g. "x2" or "x1 worn".
		/// </summary>
		public void UpdateStatus()
		{
			Inventory inventory = DataManager.Current.profile.Inventory;
			NameLabel.text = Item.Name;
			PriceLabel.text = Item.Price.ToString();
			StatusLabel.text = "x" + inventory.Quantity(Item.Name) + (inventory.IsEquipped(Item.Name) ? " worn" : "");
		}

		public void ShowDetail()
		{
			Shop.ItemTitleLabel.text = Item.Name;
			Shop.ItemDescriptionLabel.text = Item.Description;
		}

		public void Start()
		{
			// Named after its item, as BuffReceiverDisplayer names its rows.
			gameObject.name = Item.Name;
			BuyButton.onClick.AddListener(() => Shop.BuyItem(this));
			EquipButton.onClick.AddListener(() => Shop.EquipItem(this));
			GetComponent<Button>().onClick.AddListener(ShowDetail);
		}
	}
}
