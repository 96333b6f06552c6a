/*
 * Shows the local ranking's score at index 0 followed by "m", at Start or whenever UpdateScore is
 * called.
 */
using UnityEngine;
using DevilDash.Profiles;
using UnityEngine.UI;

namespace DevilDash
{
	class HighScoreDisplayer : MonoBehaviour 
	{
		private Text _text;
		
		public void Awake()
		{
			_text = GetComponent<Text>();
		}
		
		public void UpdateScore()
		{
			// Does nothing when there is no Text on this object or no DataManager.
			if(_text != null && DataManager.Current != null)
			{
				Profile profile = DataManager.Current.profile;
				int max = profile.LocalRanking.ScoreAt(0);
				_text.text = max + "m";
			}
		}

		public void Start()
		{
			UpdateScore();
		}
	}
}
