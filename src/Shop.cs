/*
 * At Start, creates one ShopItem per PurchasableItem under this object and gives each one a
 * reference to this shop. BuyItem and EquipItem apply a request to the DataManager profile. After
 * each attempt, every item refreshes its status, whether or not the attempt succeeded. The money
 * labels change only after a successful purchase, and a sound plays on success when its clip is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DevilDash;
using DevilDash.Profiles;

namespace DevilDash
{
    public class Shop : MonoBehaviour 
	{
		// UIパーツ
		public ShopItem ShopItemPrototype;
		public Text ItemTitleLabel;
		public Text ItemDescriptionLabel;
        public Text playerMoneyLbl;
        public Text[] otherMoneyLbls;
		/// <summary>
		/// Filled in Start; UpdateItemStatus goes over these items.
		/// </summary>
		private List<ShopItem> shopItems = new List<ShopItem>();
		
		// サウンド
		public AudioClip purchasingSfx;
		public AudioClip equippingSfx;

		// MenuのIventから配列を設定する
		public List<PurchasableItem> ItemsList =  new List<PurchasableItem>();
		
		void updateLabelContent(Text label, string value) 
		{
            // Null labels are skipped, so slots in otherMoneyLbls may be left unassigned.
            if(label != null)
            {
                label.text = value;
            }
		}
		
		// ラベルのテキストの更新
		void updateUserMoney() 
		{
			// The same money string goes to the main label and to every other label.
			string playerMoney = DataManager.Current.profile.Money.ToString();
			updateLabelContent(playerMoneyLbl, playerMoney);

			foreach(Text other in otherMoneyLbls)
			{
				updateLabelContent(other, playerMoney);
			}
		}
		
		// 音の再生
		void playPurchaseSound() {
			if(purchasingSfx != null){
                SoundManager.Current.PlayIgnoreTimeScale(purchasingSfx,null);
			}
		}
		
		void playEquipSound() {
			if(equippingSfx != null){
                SoundManager.Current.PlayIgnoreTimeScale(equippingSfx,null);
			}
		}
		
		// Scene起動時に初期化処理
		void Start()
		{
			// ユーザの所持金の更新
			updateUserMoney();
			Profile profile =  DataManager.Current.profile;

			foreach(PurchasableItem item in ItemsList)
			{
	            ShopItem child = Instantiate(ShopItemPrototype) as ShopItem;
	            child.Item = item;
	            // The clone keeps its world position when parented, and its scale is then reset to
	            // one so the parent's scale does not change its size.
	            child.transform.SetParent (this.transform);
	            child.transform.localScale = Vector3.one;
	            child.Shop = this;
	            shopItems.Add(child);
            }
            UpdateItemStatus();
		}
		
        public void BuyItem(ShopItem _selectedItem)
		{
			if(_selectedItem != null)
			{
				Profile profile = DataManager.Current.profile;
				// Status is refreshed below even when the purchase fails, so the items always show
				// the profile's current state.
				if(profile.Purchase(_selectedItem.Item)){
					updateUserMoney();
					playPurchaseSound();
				}
				UpdateItemStatus();
			}
		}

		public void EquipItem(ShopItem _selectedItem)
		{
			// Only items that expose an Equipment can be equipped.
			if(_selectedItem != null && _selectedItem.Equipment != null)
			{
				Profile profile = DataManager.Current.profile;
				if(profile.Equip(_selectedItem.Equipment)){
					playEquipSound();
				}
				UpdateItemStatus();
			}
		}

		public void UpdateItemStatus ()
		{
			foreach(ShopItem item in shopItems)
			{
                item.UpdateStatus();
			}
		}
	}
}
