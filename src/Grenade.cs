/*
 * A gun that throws its projectile. After the base bookkeeping, it spawns the Bullet prefab 2
 * units ahead of and 0.2 above the gun plus FiringReposition, plays the throw sound, records the
 * holding player as shooter, and pushes the projectile with a fixed force.
 */
using UnityEngine;

namespace DevilDash
{
	class Grenade : Gun
	{
		public AudioClip throwingSfx;
		public Vector2 force = new Vector2(10, 10);
		
		public override void OnFire()
		{
			base.OnFire ();
			ThrowGrenade ();
		}

		public void ThrowGrenade()
		{
			GameObject thrownBomb = Instantiate (Bullet.gameObject, new Vector3 (transform.position.x + 2f, transform.position.y + 0.2f, transform.position.z) + FiringReposition, Quaternion.identity) as GameObject;
			PlayBulletSound (thrownBomb, throwingSfx);
			// The projectile prefab must have a Bullet component and a Rigidbody2D for these two
			// steps.
			thrownBomb.GetComponent<Bullet> ().Shooter = PlayerCtrl.gameObject;
			
			// The force is added once at launch, and the projectile's physics body carries it from
			// then on.
			thrownBomb.rigidbody2D.AddForce (force);
		}
	}
}
