/*
 * Pairs an environment with a numeric level, compared by environment name and exact level and
 * hashed from both.
 */
using System;

namespace DevilDash {
  using DevilDash.Common;

  [Serializable]
  public class SpawnCondition : IEquatable<SpawnCondition>
  {
    public Environment Environment;

    public float Level;

    public SpawnCondition(Environment env, float level) {
      this.Environment = env;
      this.Level = level;
    }

    public bool Equals(SpawnCondition other) {
      return this.Equals(other.Environment, other.Level);
    }
    
    public bool Equals(Environment env, float level) {
      // Level uses float.Equals, so 1.0 and 0.9999999 differ, and environments match by Name
      // alone.
      return this.Environment.Equals(env) && this.Level.Equals(level);
    }

    public override int GetHashCode() {
      return new { this.Environment, this.Level }.GetHashCode();
    }
  }
}
