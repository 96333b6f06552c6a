/*
 * Picks a spawn rate for its object from a list of conditional rates, based on the current stage's
 * environment and difficulty. A condition matches when its level range contains the difficulty
 * and, if FilterEnvironment is set, its environment equals the stage's. Among the matches, the
 * highest Priority wins. The Rate property caches the answer for the last environment and
 * difficulty it saw, and falls back to 1 when nothing matches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DevilDash.Common;

namespace DevilDash
{
	// Determine the rate where an object would be spawned or not
	public class SpawnRate : MonoBehaviour
	{
			[Serializable]
			public class SpawnRateCondition : IEquatable<SpawnRateCondition>
			{
					public bool FilterEnvironment = true;
					public DevilDash.Common.Environment Environment;
					public DevilDash.Common.FloatRange LevelRange;
					public int Priority = 0;

					public bool Equals (bool filter, DevilDash.Common.Environment env, DevilDash.Common.FloatRange level)
					{
							// Priority is left out, so two conditions that differ only in priority
							// count as equal.
							return FilterEnvironment == filter && Environment.Equals (env) && LevelRange.Equals (level);
					}

					public bool Equals (SpawnRateCondition other)
					{
							return Equals (other.FilterEnvironment, other.Environment, other.LevelRange);
					}

					public override int GetHashCode ()
					{
							// The hash uses the same fields as Equals, so conditions that are
							// equal also hash alike as dictionary keys.
							var tuple = new Tuple<bool,DevilDash.Common.Environment,float,float> (FilterEnvironment, Environment, LevelRange.Min, LevelRange.Max);
							return tuple.GetHashCode ();
					}

					public bool Satisfied (DevilDash.Common.Environment env, float level)
					{
							// With FilterEnvironment false, only the level range decides. For
							// example, a range of 0 to 5 matches level 3 in any environment.
							return (!FilterEnvironment || Environment.Equals (env)) && LevelRange.InRange (level);
					}

					public bool Satisfied (SpawnCondition condition)
					{
							return Satisfied (condition.Environment, condition.Level);
					}
			}

			[Serializable]
			public class SpawnRateInfo : IDictionaryEntriable<SpawnRateCondition, float>
			{
					public SpawnRateCondition Condition;
					public float Rate;

					public SpawnRateCondition DictionaryKey ()
					{
							return Condition;
					}

					public float DictionaryValue ()
					{
							return Rate;
					}
			}

			public List<SpawnRateInfo> spawnRate = new List<SpawnRateInfo> ();

			SpawnRateInfo Find (DevilDash.Common.Environment env, float level)
			{
					SpawnRateInfo res = null;

					foreach (var info in spawnRate) {
							if (info.Condition.Satisfied (env, level)) {
									// The comparison is strict, so on equal priority the earliest
									// matching entry in the list is kept.
									if (res == null || info.Condition.Priority > res.Condition.Priority) {
											res = info;
									}
							}
					}

					return res;
			}

			SpawnCondition cachedCondition;
			float cachedRate;
			public float Rate {
					get {
							var stage = StageManager.Current.CurrentStage;
							// The lookup runs again only when the stage's environment or
							// difficulty differs from the cached pair. Changes made to spawnRate
							// in between are not seen until then.
							if (cachedCondition == null || !cachedCondition.Equals (stage.Environment, stage.Difficulty)) {
									var newInfo = Find (stage.Environment, stage.Difficulty);
									cachedCondition = new SpawnCondition (stage.Environment, stage.Difficulty);
									// When no entry matches, the rate is 1.
									cachedRate = (newInfo == null) ? 1f : newInfo.Rate;
							}
							return cachedRate;
					}
			}
	}
}
