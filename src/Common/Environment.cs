namespace DevilDash.Common {
  using System;

using UnityEngine;

/// <summary>Environment</summary>
[Serializable]
  public class Environment : IEquatable<Environment>, IComparable<Environment>
  {
    public const string DEFAULT_NAME = "Default";

    /// <summary>Default environment</summary>
    /// <example>environment = Environment.DEFAULT;</example>
    public static Environment DEFAULT = new Environment(DEFAULT_NAME);

    /// <summary>Environment's name</summary>
    /// <example>environment.Name = "prison";</example>
    public string Name;

    /// <summary>Create new instance. The argument name is optional, default to "Default"</summary>
    /// <example>Environment env = new Environment();</example>
    public Environment(string name = DEFAULT_NAME)
    {
      // With no argument, Name is "Default", the same name that DEFAULT carries.
      this.Name = name;
    }

    /// <summary>Comparison with argument other</summary>
    /// <example>Environment.DEFAULT.Equals(env) // false</example>
    public bool Equals(Environment other)
    {
      // Equality looks at Name only. Two distinct instances with the same name are equal, and
      // other must not be null.
      return this.Name == other.Name;
    }

    /// <summary>Comparison with argument other</summary>
    /// <example>Environment.DEFAULT.CompareTo(env)</example>
    public int CompareTo(Environment other)
    {
      // Ordering is the string ordering of Name, so it agrees with Equals.
      return this.Name.CompareTo(other.Name);
    }

    public override int GetHashCode()
    {
      // The hash comes from Name, matching Equals, so environments can serve as dictionary or set
      // keys.
      return this.Name.GetHashCode();
    }

    public override string ToString()
    {
      return this.Name.ToString();   
    }
  }
}
