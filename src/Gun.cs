/*
 * Base weapon that limits shots by time. Fire calls OnFire only when at least Cooldown seconds
 * have passed since the last OnFire, and it reports whether it fired. OnFire stamps the time, sets
 * the Animator's Shoot trigger when there is an Animator, and spawns an optional muzzle effect
 * parented to the gun, which RemoveFiringEffect can later destroy. Subclasses call base.OnFire
 * first and then spawn projectiles. The gun must have a parent object, whose PlayerControl they
 * use as the shooter.
 */
using UnityEngine;

namespace DevilDash
{
		public class Gun : MonoBehaviour
		{
				public static string PRIMARY_GUN_OBJECT_NAME = "PrimaryGun";
				public static string DEFAULT_GUN_OBJECT_NAME = "DefaultGun";
				public static string SoundTag = "Gun";

				protected GameObject Gunner {
						get {
								// This requires the gun to be a child object, and reading it
								// without a parent fails.
								return transform.parent.gameObject;
						}
				}

				protected PlayerControl PlayerCtrl {
						get {
								return Gunner.GetComponent<PlayerControl> ();
								
						}
				}

				protected Animator GunAnimator {
						get {
								return transform.GetComponent<Animator> ();
						}
				}

				public float Cooldown = 0f;
				public BaseMissile Bullet;
				public GameObject shootEff;
				/// <summary>
				/// Starting at -10 lets the first shot through at game start for any Cooldown up to
				/// 10. For example, with Time.time 0 the elapsed time is 0 minus -10, which is 10.
				/// </summary>
				private float lastShoot = -10f;
				public Vector3 FiringReposition = Vector3.zero;
				private GameObject lastEffect;

				protected static void PlayBulletSound (GameObject bullet, AudioClip sound)
				{
						SoundManager.Current.PlayOneShot (sound, SoundTag, 1f);
				}

				public virtual bool IsReloaded ()
				{						
						// With Cooldown 0, every call counts as reloaded.
						return (Time.time - lastShoot) >= Cooldown;
				}

				public virtual bool Fire ()
				{
						if (IsReloaded ()) {								
								OnFire ();
								return true;
						}
						return false;
				}

				public void RemoveFiringEffect ()
				{
						if (lastEffect != null) {
								// Only the most recently spawned effect is tracked and removed
								// here.
								Destroy (lastEffect);
						}
				}

				public virtual void OnFire ()
				{
						lastShoot = Time.time;

						if (GunAnimator != null) {
							GunAnimator.SetTrigger ("Shoot");
						}


						if (shootEff != null) {															
								lastEffect = Instantiate (shootEff, new Vector3 (transform.position.x + 2f, transform.position.y + 0.2f, transform.position.z) + FiringReposition, Quaternion.identity) as GameObject;
								// Parenting makes the effect follow the gun as it moves.
								lastEffect.transform.parent = transform;
						}
				}
		}
}
