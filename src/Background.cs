/*
 * Declares Background as a Terrain subtype that adds no members of its own.
 */
namespace DevilDash {
	using DevilDash.Common;

internal class Background : Terrain
  {
  }
}
