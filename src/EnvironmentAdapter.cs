/*
 * Swaps the attached sprite for one looked up by stage environment and SpawneeID in the data
 * manager's sprite dictionary.
 */
using UnityEngine;
using DevilDash.Common;
using DevilDash.Extensions;

namespace DevilDash
{
	[RequireComponent(typeof(SpriteRenderer))]
	internal class EnvironmentAdapter : MonoBehaviour
	{

		protected SpriteRenderer renderer;

		public string SpawneeID = string.Empty;

		public void Awake()
		{
			renderer = GetComponent<SpriteRenderer>();
		}

		public void Adapt(Environment environment)
		{
			if (renderer != null)
			{
				// A null lookup leaves the existing sprite in place.
				Sprite sprite = DataManager.Current.SpriteDictionary.Get(environment, SpawneeID);
				if (sprite != null)
				{
					renderer.sprite = sprite;
				}
			}
		}

		public void Adapt()
		{
			Adapt(StageManager.Current.CurrentStage.Environment);
		}

	}
}
