using UnityEngine;

namespace DevilDash
{
	/// <summary>
	/// Runs the character at maxSpeed, jumps it (higher for a longer press) and fires its guns.
	/// </summary>
	public class PlayerControl : MonoBehaviour
	{
		public float maxSpeed = 8f;
		public float jumpSpeed = 12f;

		private Gun _defaultWeapon;
		private Gun _primaryWeapon;
		private PlayerHealth _health;
		/// <summary>
		/// Set on landing, cleared by a jump; the character stands when it is set and its vertical
		/// speed is zero.
		/// </summary>
		private bool _landed;

		public Gun DefaultWeapon {
			get {
				return _defaultWeapon;
			}
			set {
				_defaultWeapon = Mount (value, _defaultWeapon, Gun.DEFAULT_GUN_OBJECT_NAME);
			}
		}

		/// <summary>
		/// Fired instead of DefaultWeapon while set; null drops it.
		/// </summary>
		public Gun PrimaryWeapon {
			get {
				return _primaryWeapon;
			}
			set {
				_primaryWeapon = Mount (value, _primaryWeapon, Gun.PRIMARY_GUN_OBJECT_NAME);
			}
		}

		/// <summary>
		/// Parents the gun to the character in the place of the gun it replaces (or of the default
		/// gun), names it, and destroys the replaced gun.
		/// </summary>
		private Gun Mount (Gun gun, Gun replaced, string objectName)
		{
			if (gun != null) {
				Gun place = replaced != null ? replaced : _defaultWeapon;
				Vector3 localPosition = place != null ? place.transform.localPosition : Vector3.zero;
				gun.transform.parent = transform;
				gun.transform.localPosition = localPosition;
				gun.gameObject.name = objectName;
			}
			if (replaced != null && replaced != gun) {
				Destroy (replaced.gameObject);
			}
			return gun;
		}

		void Awake ()
		{
			_health = GetComponent<PlayerHealth> ();
			Transform gun = transform.Find (Gun.DEFAULT_GUN_OBJECT_NAME);
			if (gun != null) {
				_defaultWeapon = gun.GetComponent<Gun> ();
			}
		}

		void FixedUpdate ()
		{
			float speed = _health.isDied ? 0f : maxSpeed;
			rigidbody2D.velocity = new Vector2 (speed, rigidbody2D.velocity.y);
		}

		void OnCollisionEnter2D (Collision2D collision)
		{
			_landed = true;
		}

		public void Fire ()
		{
			if (_health.isDied) {
				return;
			}
			if (PrimaryWeapon != null) {
				PrimaryWeapon.Fire ();
			} else {
				DefaultWeapon.Fire ();
			}
		}

		public void Jump ()
		{
			if (_landed && rigidbody2D.velocity.y == 0f && !_health.isDied) {
				_landed = false;
				rigidbody2D.velocity = new Vector2 (rigidbody2D.velocity.x, jumpSpeed);
			}
		}

		/// <summary>
		/// Halves the rise, so a short press jumps lower than a long one.
		/// </summary>
		public void ReleaseJump ()
		{
			if (rigidbody2D.velocity.y > 0f) {
				rigidbody2D.velocity = new Vector2 (rigidbody2D.velocity.x, rigidbody2D.velocity.y / 2f);
			}
		}
	}
}
