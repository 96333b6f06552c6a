using UnityEngine;

/// <summary>
/// Landing is handled at most once. After that, the pickup is driven by its own physics body.
/// </summary>
public class BombPickup : MonoBehaviour {

    // these are object references, and need to be assigned in the inspector
    public AudioClip pickupClip;


    Animator anim;                  

    private bool landed = false;

    void Awake()
    {
        // Setting up the references.
        anim = transform.root.GetComponent<Animator>();
    }

    void OnTriggerEnter2D (Collider2D other){

        if (other.tag == "Player"){
            // Play sfx.
            AudioSource.PlayClipAtPoint (pickupClip, transform.position);

            // The Player object must carry a LayBombs component.
            other.GetComponent<LayBombs>().bombCount++;
            // Destroy powerup.
            Destroy (transform.root.gameObject);
        }else if(other.tag == "ground" && landed == false){
            // Runs only on the first ground contact. The pickup leaves its parent and gets its own
            // Rigidbody2D, so physics moves it apart from the parent.
            anim.SetTrigger("Land");
            transform.parent = null;
            gameObject.AddComponent<Rigidbody2D>();
            landed = true;
        }
    }
}
