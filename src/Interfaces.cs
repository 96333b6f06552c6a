using DevilDash.Common;

namespace DevilDash
{
	/// <summary>
	/// Spawnees that BaseSpawner.FilterDifficulty picks by difficulty.
	/// </summary>
	public interface IDifficultiable
	{
		int Difficulty { get; set; }
	}

	/// <summary>
	/// Spawnees that BaseSpawner.FilterEnvironment picks by environment.
	/// </summary>
	public interface IEnvironmentFilterable
	{
		bool IsAvailableFor(Environment env);
	}
}
