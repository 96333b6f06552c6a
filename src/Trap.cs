/*
 * Enemy subtype with a serialized difficulty that is destroyed by any hit and, once spawned, asks
 * each EnvironmentAdapter in its hierarchy to adapt.
 */
namespace DevilDash {
using System;
using DevilDash.Common;
using UnityEngine;

  /// <summary>Traps that the player can go through</summary>
  public class Trap : Enemy, IDifficultiable
  {
    [SerializeField]
    private int _difficulty;

    public int Difficulty {
      get {
        return this._difficulty;
      } set {
        this._difficulty = value;
      }
    }
    
    /// <summary>Hurt</summary>
    public void Hurt(int damage = 1, DamageType type = DamageType.Bullet)
    {
      // Damage amount and type are ignored; any call destroys the trap's GameObject.
      this.Damage();
    }

    public void Damage()
    {
      Destroy(this.gameObject);
    }

    /// <summary>adapter the environment for seamless spawn</summary>
    public override void OnSpawned()
    {
      base.OnSpawned();
      // GetComponentsInChildren includes the trap's own object and, by default, only active
      // components.
      EnvironmentAdapter[] adaptableObjects = this.GetComponentsInChildren<EnvironmentAdapter> ();
      foreach(var obj in adaptableObjects) {
        obj.Adapt();
      }
    }
  }
}
