/*
 * An enemy with hit points, death handling and simple movement helpers. Hurt subtracts the damage
 * and either calls Die, the first time health falls to zero or below, or pushes the monster back.
 * Die marks it dead, plays a random death sound, spawns a short-lived effect and destroys the
 * object. While health is exactly 1, FixedUpdate shows the damaged sprite. Difficulty is a
 * serialized value exposed through IDifficultiable.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DevilDash.Common;

namespace DevilDash {
		public class Monster : Enemy, IDifficultiable {

				[SerializeField]
				private int _difficulty;

				public int health;
				public Sprite deadEnemy;
				public Sprite damagedEnemy;
				public AudioClip[] deathClips;

				// Prefab
				public GameObject DiedEffect;

				public float KnockbackForce = 200f;

				public List<AudioClip> DieSounds;

				public float moveSpeed = 2f;

				bool isDead = false;

				SpriteRenderer renMonster;

				public int Difficulty {
						get {
								return _difficulty;
						}

						set {
								_difficulty = value;
						}
				}

				private void PlayDieSound ()
				{
						if (DieSounds != null && DieSounds.Count > 0) {
								// The integer Random.Range excludes its upper bound, so any index
								// from 0 to Count−1 can be picked.
								AudioClip clip = DieSounds [UnityEngine.Random.Range (0, DieSounds.Count)];
								if (clip != null)
										SoundManager.Current.PlayOneShot (clip, "ZombieScream", 1f);
						}
				}

				public bool IsInRange (GameObject target, float distance)
				{
						if (target != null) {
								Vector3 t = target.transform.position;
								Vector3 pos = transform.position;
								float dist = Vector2.Distance (new Vector2 (t.x, t.y), new Vector2 (pos.x, pos.y));
								return dist < distance;
						} else {
								return false;
						}
				}

				public virtual void Hurt (int damage = 1, DamageType type = DamageType.Bullet)
				{
						health -= damage;

						// isDead makes Die run once. A hit that arrives after death but before the
						// object is removed goes to PushBack instead.
						if (health <= 0 && !isDead) {
								Die (type);
						} else {
								PushBack ();
						}
				}

				public virtual void Die (DamageType type = DamageType.Bullet)
				{
						isDead = true;

						PlayDieSound ();

						if (DiedEffect != null) {
								GameObject effect = Instantiate (DiedEffect, transform.position, Quaternion.identity) as GameObject;
								// The death effect is removed 0.41 seconds after it appears.
								Destroy (effect, 0.41f);
						}

						Destroy (gameObject);
				}

				protected void PushBack ()
				{
						// The knockback always points along positive x, whichever way the monster
						// faces.
						Vector2 force = new Vector2 (KnockbackForce, 0);
						if (rigidbody2D != null) {
								rigidbody2D.AddForce (force);
						}
				}

				public Monster MoveHorizontal (float moveSpeed)
				{
						// The sign of localScale.x sets the direction. For example, a scale of -1
						// with speed 2 gives x velocity -2, and the vertical velocity is kept. It
						// returns this so calls can be chained.
						rigidbody2D.velocity = new Vector2 (transform.localScale.x * moveSpeed, rigidbody2D.velocity.y);

						return this;
				}

				public Monster MoveVertical (float moveSpeed)
				{
						rigidbody2D.velocity = new Vector2 (rigidbody2D.velocity.x, transform.localScale.y * moveSpeed);

						return this;
				}

				public override void Start ()
				{
						// FixedUpdate relies on this cached renderer when it swaps the sprite.
						renMonster = GetComponent<SpriteRenderer> ();
				}

				protected virtual void FixedUpdate ()
				{
						// This checks for exactly 1, so a hit that skips from 2 to 0 never shows
						// the damaged sprite.
						if (health == 1 && damagedEnemy != null) {
								renMonster.sprite = damagedEnemy;
						}
				}

				public virtual bool IsMovable ()
				{
						return !isDead;
				}

				public virtual bool IsAlive ()
				{
						return !isDead;
				}
		}
}
