namespace DevilDash
{
	/// <summary>
	/// The stage's state; spawners spawn only in the states they list.
	/// </summary>
	public enum StageState
	{
		Starting,
		Ready,
		Switching,
		Defeated
	}

	/// <summary>
	/// Kind of a hit. Bullet is the zero value and the default of every Hurt and Die.
	/// </summary>
	public enum DamageType
	{
		Bullet,
		Fragment,
		Pure
	}

	/// <summary>
	/// Which user volume an audio object follows.
	/// </summary>
	public enum AudioType
	{
		Music,
		Sound
	}
}
