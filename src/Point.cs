/*
 * While the character is alive, sets Score each frame to the larger of its current value and the
 * distance travelled from the spawn point plus EarnedScore. It then shows the score padded to five
 * digits with "M".
 */
using UnityEngine;
using DevilDash.Profiles;
using UnityEngine.UI;

namespace DevilDash
{
	public class Point : MonoBehaviour 
	{
	    void Update()
	    {
			GameObject player = StageManager.Current.Character;
			if(player != null && StageManager.Current.PlayerHealth > 0)
			{
				float passed = player.transform.position.x - StageManager.CHARACTER_SPAWN_LOCATION.x + StageManager.Current.EarnedScore;
				// Taking the maximum keeps the score from dropping when the character moves back;
				// the cast drops the fraction.
				StageManager.Current.Score = (int) Mathf.Max(StageManager.Current.Score, passed);
				GetComponent<Text>().text = StageManager.Current.Score.ToString("00000")+ "M";
			}
		}
	}
}
