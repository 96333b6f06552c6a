using UnityEngine;
using System.Collections.Generic;
using DevilDash.Profiles;

namespace DevilDash
{
	/// <summary>
	/// Holds the game's data for the scene: the player's profile, the character prototype, the
	/// environments with their sprites, and the store's item prototypes. Current is set in Awake.
	/// </summary>
	public class DataManager : MonoBehaviour
	{
		private static DataManager _instance;

		public Profile profile;

		public GameObject CharacterPrototype;
		public List<Common.Environment> Environments = new List<Common.Environment>();
		public Dictionary<Common.Environment, Dictionary<string, Sprite>> SpriteDictionary = new Dictionary<Common.Environment, Dictionary<string, Sprite>>();

		// Prototypes activated on the character at the start of a run, by the Name the shop sells
		// them under.
		public List<ActivableItem> PreactiveItems = new List<ActivableItem>();
		public List<ActivableItem> EquipmentItems = new List<ActivableItem>();

		public static DataManager Current {
			get { return _instance; }
		}

		public void SaveProfile()
		{
			profile.Save();
		}

		/// <summary>
		/// Calls the method once, seconds after the last Debounce call for it.
		/// </summary>
		public void Debounce(string method, float seconds)
		{
			CancelInvoke(method);
			Invoke(method, seconds);
		}

		public List<ActivableItem> PurchasedPreactiveItems()
		{
			return PreactiveItems.FindAll(item => profile.Inventory.Quantity(item.Name) > 0);
		}

		public List<ActivableItem> PurchasedEquipment()
		{
			return EquipmentItems.FindAll(item => profile.Inventory.IsEquipped(item.Name));
		}

		public void Awake()
		{
			_instance = this;
			profile = Profile.LoadOrCreate(Profile.DEFAULT_PROFILE);
		}
	}
}
