/*
 * Keeps a zombie hidden on an invincible-enemy layer until the character comes within a randomly
 * chosen distance. It then plays a rise animation, moves to the normal enemy layer and starts
 * running after a fixed delay. Movement depends on the running state, so while hidden or rising
 * its horizontal speed is held at zero.
 */
using UnityEngine;
using DevilDash.Common;
using System.Collections;
using DevilDash.Extensions;

namespace DevilDash
{

	internal class RisingZombie : Zombie
	{

		private const int STATE_HIDE = 3;

		private const int STATE_RISING = 0;

		private const int STATE_RUNNING = 1;

		private const int STATE_DYING = 2;

		private const float DURATION_RISE = 0.3f;

		private Animator _animator;

		public int _state = STATE_HIDE;

		private float riseDistance = 20f;

		public float RiseDistanceMin = 20f;

		public float RiseDistanceMax = 25f;

		public override bool IsMovable()
		{
			return base.IsMovable() && _state == STATE_RUNNING;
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

		protected override void FixedUpdate()
		{
			GameObject character = StageManager.Current.Character;
			// Only a hidden, living zombie can rise, and nothing here returns it to hiding after
			// Start.
			if (_state == STATE_HIDE && IsAlive() && IsInRange(character, riseDistance))
			{
				Rise();
			}
			base.FixedUpdate();
		}

		public IEnumerator StopRising(float time)
		{
			yield return new WaitForSeconds(time);
			_state = STATE_RUNNING;
			_animator.SetTrigger(ANIMATION_RUN);
		}

		public void Rise()
		{
			_state = STATE_RISING;
			_animator.SetTrigger(ANIMATION_RISE);
			gameObject.layer = LayerUtils.Layer.ENEMY;
			StartCoroutine(StopRising(DURATION_RISE));
		}

		private void Hide()
		{
			_state = STATE_HIDE;
			_animator.SetTrigger(ANIMATION_HIDE);
			gameObject.layer = LayerUtils.Layer.INVICIBLE_ENEMY;
		}

		protected void Awake()
		{
			_animator = GetComponent<Animator>();
		}

		public override void Start()
		{
			base.Start();
			Hide();
			// This is picked after Hide, so each zombie gets its own trigger distance, for example
			// between 20 and 25 units by default.
			riseDistance = Random.Range(RiseDistanceMin, RiseDistanceMax);
		}

	}
}
