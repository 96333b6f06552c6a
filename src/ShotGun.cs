/*
 * A gun that fires one bullet per accepted shot, 2 units ahead of and 0.2 above the gun plus
 * FiringReposition, plays its sound and records the holding player as the shooter.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DevilDash
{
	public class ShotGun : Gun
	{
		public AudioClip ShotGun_Sound;

		public override void OnFire()
		{
			base.OnFire ();
			FireBullet ();
		}

		protected void FireBullet()
		{
			GameObject missile = Instantiate (Bullet.gameObject, new Vector3 (gameObject.transform.position.x + 2f, gameObject.transform.position.y + 0.2f, gameObject.transform.position.z) + FiringReposition, Quaternion.identity) as GameObject;
			PlayBulletSound (missile, ShotGun_Sound);
			// The Bullet prefab needs a Rocket component for this line.
			missile.GetComponent<Rocket> ().Shooter = PlayerCtrl.gameObject;
		}
	}
}
