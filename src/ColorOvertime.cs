/*
 * Fades a Graphic's color from the color it had at Awake to TargetColor, starting Delay seconds
 * after the last ResetColor and taking Duration seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DevilDash
{
	[RequireComponent(typeof(Graphic))]
	class ColorOvertime : MonoBehaviour 
	{
		public float Duration = 1.0f;
		public Color TargetColor = new Color();
		public float Delay = 0.5f;
		
		private Color defaultColor;
		
		/// <summary>
		/// Stays 0 until ResetColor is called, so timing counts from the start of the game.
		/// </summary>
		private float resetedAt;
		private Graphic _image;

		private void TranslateColor()
		{
			float passed = Time.time - resetedAt - Delay;
			if(_image.color != TargetColor && passed > 0.0f)
			{
				// Lerp clamps t to 0–1: with Delay 0.5 and Duration 1, 1 second after a reset
				// gives t = 0.5, halfway. A Duration of 0 jumps straight to the target.
				_image.color = Color.Lerp(defaultColor, TargetColor, Duration == 0.0f ? 1.0f : passed / Duration );
			}
		}
		
		public void ResetColor()
		{
			resetedAt = Time.time;
			_image.color = defaultColor;
		}
		
		public void Awake()
		{
			_image = GetComponent<Graphic>();
			defaultColor = _image.color;
		}
	
		public void Update()
		{
			TranslateColor();
		}
	}
}
