/*
 * Base component for objects that can be spawned, holding serialized left and right widths, a
 * spawn weight read from an optional SpawnRate component, and an environment filter.
 * IsAvailableFor checks a target environment against SpawnableEnvironments. OnSpawned is an empty
 * virtual hook that subclasses such as Trap extend.
 */
using System.Collections.Generic;
using UnityEngine;
using DevilDash.Common;

namespace DevilDash {
  public class BaseSpawnee : MonoBehaviour, IEnvironmentFilterable
  {
    [SerializeField]
    protected float _widthToLeft;
    [SerializeField]
    protected float _widthToRight;
    
    /// <summary>Width to left</summary>
    public virtual float LeftWidth {
      get {
        return this._widthToLeft;
      }
    }

    /// <summary>Width to right</summary>
    public virtual float RightWidth {
      get {
        return this._widthToRight;
      }
    }

    /// <summary>List of spawnable environments</summary>
    public List<Environment> SpawnableEnvironments;
    
    /// <summary>Current spawn rate</summary>
    public float Rate {
      get {
        SpawnRate spawnRate = this.GetComponent<SpawnRate> ();
        // The SpawnRate component is looked up on every read, and without one the weight defaults
        // to 1.
        if (spawnRate == null) {
          return 1f;
        }
        else {
          return spawnRate.Rate;
        }
      }
    }

    /// <summary>Check AvailableEnvironment</summary>
    public bool IsAvailableFor(Environment env)
    {
      // A nameless environment accepts every spawnee, and a nameless entry in the list accepts
      // every environment.
      if (string.IsNullOrEmpty(env.Name)) {
        return true;
      }
      foreach (var e in this.SpawnableEnvironments) {
        if (e.Equals(env) || string.IsNullOrEmpty(e.Name)) {
          return true;
        }
      }
      return false;
    }

    public virtual void OnSpawned()
    {
    }
  }
}
