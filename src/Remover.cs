/*
 * Trigger zone that stops the camera following a player who enters it, kills that player and
 * stills its physics body.
 */
using UnityEngine;
using UnityEngine.UI;
using DevilDash;

namespace DevilDash {
public class Remover : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D col) {
        if (col.gameObject.tag == "Player") {

            StageManager.Current.SetCameraFollow(false);

            PlayerHealth health = col.gameObject.GetComponent<PlayerHealth>();
            // Skips Die when the player is already dead.
            if (health.isDied == false) {
                health.Die();
            }

            Rigidbody2D rb = col.gameObject.GetComponent<Rigidbody2D>();
            if (rb != null) {
                rb.gravityScale = 0;
                rb.velocity = new Vector2(0, 0);
            }
        }
    }
}

}
