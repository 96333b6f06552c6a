using UnityEngine;
using System.Collections.Generic;
using DevilDash.Common;

namespace DevilDash.Extensions
{
	public static class SpriteDictionaryExtensions
	{
		/// <summary>
		/// The sprite for the environment and spawnee id, or null when either is missing.
		/// </summary>
		public static Sprite Get(this Dictionary<Environment, Dictionary<string, Sprite>> dictionary, Environment environment, string spawneeId)
		{
			Dictionary<string, Sprite> sprites;
			Sprite sprite;
			if (dictionary.TryGetValue(environment, out sprites) && sprites.TryGetValue(spawneeId, out sprite)) {
				return sprite;
			}
			return null;
		}
	}
}
