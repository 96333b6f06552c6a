/*
 * A gun that, after the base firing bookkeeping, spawns one copy of its Bullet prefab 0.4 units
 * ahead of and 0.2 above the gun, shifted by FiringReposition, plays its sound and marks the
 * player holding it as the shooter.
 */
using UnityEngine;

namespace DevilDash
{
	public class Ak47_Normal : Gun
	{
		public AudioClip Ak47_Sound;

		public override void OnFire()
		{
			base.OnFire ();

			GameObject missile = Instantiate (Bullet.gameObject, 
			                                new Vector3 (gameObject.transform.position.x + 0.4f, 
				             						  gameObject.transform.position.y + 0.2f, 
			                                              gameObject.transform.position.z) + FiringReposition, 
			                                              Quaternion.identity) as GameObject;

			PlayBulletSound (missile, Ak47_Sound);
			// The Bullet prefab must carry a Rocket component for this assignment to succeed.
			missile.GetComponent<Rocket> ().Shooter = PlayerCtrl.gameObject;
		}
	}
}
