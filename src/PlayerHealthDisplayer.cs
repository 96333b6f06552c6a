/*
 * Shows health as heart icons, which are children named "1" to "N".
 */
using UnityEngine;
using UnityEngine.UI;

namespace DevilDash
{
	public class PlayerHealthDisplayer : MonoBehaviour 
	{
		public int MaxIconHealth {
			get {
				return transform.childCount;
			}
		}
		
		public int MaxHealth {
			get {
				try {
					// Returns 0 when the character or its PlayerHealth is missing.
					return StageManager.Current.Character.GetComponent<PlayerHealth> ().maxHealth;
				} catch (System.NullReferenceException) {
					return 0;
				}
			}
		}
		
		public void SetHealth(int health)
		{
			// With more icons than max health, the extra low-numbered icons stay hidden: with 5
			// icons and max 3, omitted is 2 and icons 3–5 stand for health 1–3, so health 2 lights
			// icons 3 and 4.
			int omitted = MaxIconHealth > MaxHealth ? MaxIconHealth - MaxHealth  : 0;
			for(int i = 1; i <= MaxIconHealth; ++i)
			{
				Transform heart = transform.Find(i.ToString());
				if(heart != null){
					heart.GetComponent<Image>().enabled = (health >= (i - omitted) && 0 < (i - omitted));
				}
			}
		}
	}
}
