/*
 * Gives a zombie a shield stance that flips on and off at a steady interval while it lives. While
 * defending, it stands still and blocks bullet and fragment damage with an animation, an effect
 * and a sound, and fragment hits also push it back.
 */
using UnityEngine;
using DevilDash.Common;
using DevilDash.Extensions;

namespace DevilDash
{
	public class ShieldZombie : Zombie
	{

		private bool _isDefending;

		private Animator _animator;

		public ParticleSystem BlockEffect;

		public AudioClip BlockSound;

		public float ChangeStanceTime = 1f;

		private void UpdateDefendingAnimation()
		{
			_animator.SetBool(ANIMATION_DEFEND, _isDefending);
		}

		private void ChangeStance()
		{
			// A dead zombie keeps its last stance.
			if (IsAlive())
			{
				_isDefending = !_isDefending;
				UpdateDefendingAnimation();
			}
		}

		private void CreateBlockEffect()
		{
			if (BlockEffect != null)
			{
				Instantiate(BlockEffect, transform.position, Quaternion.identity);
			}
		}

		public override bool IsMovable()
		{
			return base.IsMovable() && !_isDefending;
		}

		protected override void TryMove()
		{
			if (IsMovable())
			{
				base.TryMove();
			}
			else
			{
				MoveHorizontal(0f);
			}
		}

		public override void Start()
		{
			base.Start();
			UpdateDefendingAnimation();
			// The random first delay, between 0 and ChangeStanceTime seconds, keeps several shield
			// zombies from switching together; after that the stance toggles every
			// ChangeStanceTime seconds.
			InvokeRepeating("ChangeStance", Random.Range(0f, ChangeStanceTime), ChangeStanceTime);
		}

		protected void Awake()
		{
			_animator = GetComponent<Animator>();
		}

		public override void Hurt(int damage = 1, DamageType type = DamageType.Bullet)
		{
			// Damage gets through when not defending, or when the type is neither Bullet nor
			// Fragment.
			if (!_isDefending || type != DamageType.Bullet && type != DamageType.Fragment)
			{
				base.Hurt(damage);
				return;
			}
			_animator.SetTrigger(ANIMATION_BLOCK);
			CreateBlockEffect();
			SoundManager.Current.PlayOneShot(BlockSound);
			if (type == DamageType.Fragment)
			{
				PushBack();
			}
		}
	}
}
