/*
 * Base for hostile spawnees that deal their damage value to an object tagged Player on collision
 * or trigger contact, but only while that object has a PlayerHealth with health above zero.
 */
using UnityEngine;

namespace DevilDash
{
	public class Enemy : BaseSpawnee {

		public int damage;

		float lastHitTime;
		protected virtual void HandleCollisionWith(GameObject other)
		{
			if(other.tag == "Player"){
				// Because lastHitTime is set to the hit time, a second contact at the same
				// Time.time, such as a collision and a trigger in one step, deals no extra damage.
				if (Time.time > lastHitTime) {
					PlayerHealth playerHealth = other.GetComponent<PlayerHealth>();
					if(playerHealth != null && playerHealth.health > 0) {
						Damage(other);
						lastHitTime = Time.time;
					}
				}
			}
		}
		
		void OnCollisionEnter2D(Collision2D collision){
			HandleCollisionWith(collision.gameObject);
		}
		
		void OnTriggerEnter2D(Collider2D collider){
			HandleCollisionWith(collider.gameObject);
		}
		
		/// <summary>
		/// Empty and virtual so subclasses such as Monster can do their setup here.
		/// </summary>
		public virtual void Start(){}

		public void Damage (GameObject _target)
		{
			PlayerHealth playerHealth 		= _target.GetComponent <PlayerHealth> ();
			if(playerHealth != null) {
				playerHealth.TakeDamage (damage);
			}
		}
	}
}
