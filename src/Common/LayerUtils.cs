/*
 * Names Unity layer indices as integer constants grouped under LayerUtils.Layer.
 */
namespace DevilDash.Common {
using UnityEngine;

public class LayerUtils
  {
    /// <summary>Descript unity's layer mechanisum</summary>
    public class Layer
    {
      /// <summary>
      /// Layer 0 is Unity's built-in Default layer, and the rest start at 8, the first
      /// user-definable slot.
      /// </summary>
      public const int NORMAL_CHARACTER      = 0;
      public const int GROUND                = 8;
      public const int PARTIAL               = 9;
      public const int ENEMY                 = 10;
      public const int ITEM                  = 11;
      public const int INVULNERABLE_CHARACTER = 12;
      public const int INVICIBLE_ENEMY       = 13;
      public const int PROJECTILE            = 14;
    }
  }
}
