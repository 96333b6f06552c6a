/*
 * A pickup that reacts when an object tagged Player touches it, through either a solid collision
 * or a trigger, by passing that object to the inherited Active method. Its Apply plays the
 * optional sound, turns off its own collider and sprite so it can no longer be hit or seen, and
 * spawns the optional effect where it stands.
 */
using UnityEngine;
using System;

namespace DevilDash
{
		public class ActiveOnContactItem : ActivableItem
		{
				public AudioClip activeSfx;
				public ParticleSystem activeEffect;
				public float VolumeScale = 1.0f;
				public string SoundTag = "ITEM";

				/// <summary>
				/// The item object is hidden rather than destroyed, so subclasses calling
				/// base.Apply can still use its fields and transform afterwards.
				/// </summary>
				public override void Apply (GameObject target)
				{
						if (activeSfx != null) {
								SoundManager.Current.PlayOneShot (activeSfx, SoundTag, VolumeScale);
						}
			
						if (collider2D != null)
								collider2D.enabled = false;

						SpriteRenderer renderer = GetComponent<SpriteRenderer> ();
						if (renderer != null)
								renderer.enabled = false;

						if (activeEffect != null) {
								Instantiate (activeEffect, transform.position, Quaternion.identity);
						}
				}

				protected void HandleCollisionWith (GameObject gameObject)
				{
						if (gameObject.tag.Equals ("Player"))
								Active (gameObject);
				}

				void OnCollisionEnter2D (Collision2D col)
				{
						HandleCollisionWith (col.gameObject);
				}

				void OnTriggerEnter2D (Collider2D col)
				{
						HandleCollisionWith (col.gameObject);
				}
		}
}
