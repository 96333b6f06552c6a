using UnityEngine;
using DevilDash.Common;

namespace DevilDash
{
	/// <summary>
	/// The character's health; the hearts follow it, and death leads to the stage's defeat.
	/// </summary>
	public class PlayerHealth : MonoBehaviour
	{
		public int health = 3;
		public int maxHealth = 3;
		public bool isDied = false;

		private float _invulnerableUntil;

		public void TakeDamage (int damage)
		{
			// The invulnerable layer is the invulnerability itself.
			if (gameObject.layer == LayerUtils.Layer.INVULNERABLE_CHARACTER) {
				return;
			}
			health -= damage;
			StageManager.Current.UpdateUIHealth ();
			if (health <= 0) {
				Die ();
			}
		}

		/// <summary>
		/// Never above maxHealth; a negative amount takes health away. A dead character is not
		/// healed.
		/// </summary>
		public void Heal (int amount)
		{
			if (isDied) {
				return;
			}
			health += amount;
			if (health > maxHealth) {
				health = maxHealth;
			}
			StageManager.Current.UpdateUIHealth ();
		}

		/// <summary>
		/// A call during invulnerability extends it, never shortens it.
		/// </summary>
		public void MakeInvulnerableFor (float seconds)
		{
			_invulnerableUntil = Mathf.Max (_invulnerableUntil, Time.time + seconds);
			gameObject.layer = LayerUtils.Layer.INVULNERABLE_CHARACTER;
			CancelInvoke ("endInvulnerability");
			Invoke ("endInvulnerability", _invulnerableUntil - Time.time);
		}

		private void endInvulnerability ()
		{
			gameObject.layer = LayerUtils.Layer.NORMAL_CHARACTER;
		}

		public void Die ()
		{
			if (isDied) {
				return;
			}
			isDied = true;
			health = 0;
			StageManager.Current.UpdateUIHealth ();
			Invoke ("defeat", StageManager.Current.DelayAfterDeath);
		}

		private void defeat ()
		{
			StageManager.Current.Defeat ();
		}
	}
}
