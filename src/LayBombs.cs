using UnityEngine;

/// <summary>
/// The character's bombs; BombPickup adds one per pickup.
/// </summary>
public class LayBombs : MonoBehaviour {

    public int bombCount = 0;
}
