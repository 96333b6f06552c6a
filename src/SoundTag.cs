using System;
using DevilDash.Common;

namespace DevilDash
{
	/// <summary>
	/// A sound tag and its volume weight, one entry of SoundManager's tag tables.
	/// </summary>
	[Serializable]
	public class SoundTag : IDictionaryEntriable<string, float>
	{
		public string Tag;
		public float Volume = 1f;

		public string DictionaryKey()
		{
			return Tag;
		}

		public float DictionaryValue()
		{
			return Volume;
		}
	}
}
