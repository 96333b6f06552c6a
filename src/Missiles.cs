using UnityEngine;

namespace DevilDash
{
	/// <summary>
	/// A fired missile: it hurts the first Monster or Trap it touches, other than its shooter, and
	/// is gone; it lives LifeTime seconds at most.
	/// </summary>
	public class BaseMissile : MonoBehaviour
	{
		public GameObject Shooter;
		public int Damage = 1;
		public DamageType DamageType = DamageType.Bullet;
		public float LifeTime = 3f;

		protected virtual void Start ()
		{
			Destroy (gameObject, LifeTime);
		}

		void OnTriggerEnter2D (Collider2D collider)
		{
			Hit (collider.gameObject);
		}

		void OnCollisionEnter2D (Collision2D collision)
		{
			Hit (collision.gameObject);
		}

		protected void Hit (GameObject other)
		{
			if (other == Shooter) {
				return;
			}
			Monster monster = other.GetComponent<Monster> ();
			if (monster != null) {
				monster.Hurt (Damage, DamageType);
				Destroy (gameObject);
				return;
			}
			Trap trap = other.GetComponent<Trap> ();
			if (trap != null) {
				trap.Hurt (Damage, DamageType);
				Destroy (gameObject);
			}
		}
	}

	/// <summary>
	/// Flies straight along +x at Speed, unaffected by gravity.
	/// </summary>
	public class Rocket : BaseMissile
	{
		public float Speed = 20f;

		protected override void Start ()
		{
			base.Start ();
			rigidbody2D.gravityScale = 0f;
			rigidbody2D.velocity = new Vector2 (Speed, 0f);
		}
	}

	/// <summary>
	/// Thrown by its gun's force and falls.
	/// </summary>
	public class Bullet : BaseMissile
	{
	}
}
