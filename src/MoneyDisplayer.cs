/*
 * Shows the profile's money padded to six digits, at Start or whenever UpdateMoney is called.
 */
using UnityEngine;
using DevilDash.Profiles;
using UnityEngine.UI;

namespace DevilDash
{
	class MoneyDisplayer : MonoBehaviour 
	{
		private Text _text;
		
		public void Awake()
		{
			_text = GetComponent<Text>();
		}
		
		public void UpdateMoney()
		{
			if(_text != null && DataManager.Current != null)
			{
				Profile profile = DataManager.Current.profile;
				int money = profile.Money;
				// For example, 1234 shows as "001234"; values over six digits are shown in full.
				_text.text = money.ToString("000000");
			}
		}

		public void Start()
		{
			UpdateMoney();
		}
	}
}
