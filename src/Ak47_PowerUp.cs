/*
 * A gun that fires a three-shot burst for each accepted trigger pull. OnFire runs the base
 * bookkeeping once and then starts a coroutine that fires a bullet 2 units ahead, waits 0.07
 * seconds and repeats, so the last shot leaves about 0.14 seconds after the first.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace DevilDash {
		public class AK47_PowerUp : Gun {
				public AudioClip Ak47_PowerUp_Sound;

				public override void OnFire ()
				{
						base.OnFire ();
						// The cooldown is stamped once by base.OnFire, so Cooldown is counted from
						// the first shot of the burst.
						StartCoroutine (SpawnBullet ());
				}

				void FireBullet ()
				{
						GameObject missile = Instantiate (Bullet.gameObject, new Vector3 (gameObject.transform.position.x + 2f, gameObject.transform.position.y + 0.2f, gameObject.transform.position.z) + FiringReposition, Quaternion.identity) as GameObject;
						PlayBulletSound (missile, Ak47_PowerUp_Sound);
						missile.GetComponent<Rocket> ().Shooter = PlayerCtrl.gameObject;
				}

				IEnumerator SpawnBullet ()
				{
						for (int i = 0; i < 3; i ++) {
								FireBullet ();
								yield return new WaitForSeconds (0.07f);
						}
				}
		}
}
