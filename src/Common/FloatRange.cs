namespace DevilDash.Common {
  using System;

using UnityEngine;

/// <summary>FloatRange describes a range of data between min and max</summary>
[Serializable]
  public class FloatRange : IEquatable<FloatRange>
  {
    public float Min;
    public float Max;

    /// <summary>Generate a random number in range</summary>
    /// <example>FloatRange range = new FloatRange { Min = 0f, Max = 1f }; float val = range.Random();</example>
    public float Random()
    {
      // The float overload of UnityEngine.Random.Range can return both Min and Max.
      return UnityEngine.Random.Range(Min, Max);
    }

    /// <summary>Get a hashcode</summary>
    /// <example>range.GetHashCode()</example>
    public override int GetHashCode() {
      // The anonymous type combines Min and Max, so the hash agrees with Equals.
      return new { Min, Max }.GetHashCode();
    }

    /// <summary>Comparison with argument other</summary>
    /// <example>range.Equals(new FloatRange { Min = 0f, Max = 1f }); // true</example>
    public bool Equals(FloatRange other)
    {
      return Min == other.Min && Max == other.Max;
    }

    /// <summary>Check an argument is whether in range or not</summary>
    /// <example>bool included = range.InRange(1.5f);</example>
    public bool InRange(float v)
    {
      // Both bounds are inclusive. If Min is greater than Max, no value is in range.
      return Min <= v && v <= Max;
    }
  }
}
