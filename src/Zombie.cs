/*
 * Monster that requests horizontal movement at moveSpeed on every physics step before the base
 * FixedUpdate runs; subclasses change movement by overriding TryMove.
 */
using UnityEngine;
using DevilDash.Common;

namespace DevilDash {
public class Zombie : Monster
{
  protected const string ANIMATION_RISE = "rise";
  protected const string ANIMATION_RUN = "run";
  protected const string ANIMATION_HIDE = "hide";
  protected const string ANIMATION_DEFEND = "defend";
  protected const string ANIMATION_BLOCK = "block";
  protected const string ANIMATION_DIE = "die";

  protected override void FixedUpdate () {
    this.TryMove();
    base.FixedUpdate();
  }
    
  protected virtual void TryMove() {
    this.MoveHorizontal(moveSpeed);
  }
}
}
