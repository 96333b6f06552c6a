/*
 * Shows one buff: the icon is set in SetBuff, and each frame the fill shows the share of time left
 * and the text shows whole seconds left.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DevilDash
{
	class BuffDisplayer : MonoBehaviour 
	{
		public BaseBuff Buff;
		
		public Image Progress;
		public Image Icon;
		public Text Duration;
		
		public Sprite DefaultIcon;
		
		private void UpdateBuff()
		{
			Icon.sprite = Buff.Icon != null ? Buff.Icon : DefaultIcon;
		}
		
		public void SetBuff(BaseBuff buff)
		{
			Buff = buff;
			UpdateBuff();
		}
		
		public void Update()
		{
			// Buffs whose Duration is zero or less skip the update, which avoids dividing by zero;
			// the last shown values stay.
			if(Buff.Duration > 0.0f)
			{
				Progress.fillAmount = Buff.RemainingDuration / Buff.Duration;
				int floor = Mathf.FloorToInt(Buff.RemainingDuration);
				// For example, 12.4 seconds left shows "9+" and 3.7 shows "3".
				Duration.text = floor > 9 ? "9+" : floor.ToString();
			}
		}
	}
}
