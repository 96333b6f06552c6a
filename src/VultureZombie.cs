/*
 * Makes a flying zombie dive when the character comes within a random attack distance. Three timed
 * coroutines then level it off, climb it back and level it again.
 */
using UnityEngine;
using DevilDash.Common;
using System.Collections;
using DevilDash.Extensions;

namespace DevilDash
{
	public class VultureZombie : Zombie
	{

		private Animator _animator;

		protected float attackDistance;

		protected float attackDuration;

		protected float diveDuration;

		protected bool IsAttacking;

		public FloatRange AttackDistance;

		public FloatRange AttackDuration;

		public FloatRange DiveDuration;

		public float DiveSpeed = -1f;

		private IEnumerator FlyAfter(float time)
		{
			yield return new WaitForSeconds(time);
			_animator.SetTrigger(ANIMATION_RUN);
			MoveVertical(0f);
		}

		private IEnumerator FlyUpAfter(float time)
		{
			yield return new WaitForSeconds(time);
			_animator.SetTrigger("up");
			MoveVertical(-DiveSpeed);
		}

		/// <summary>
		/// 初始化动作参数
		/// </summary>
		protected void InitAction()
		{
			// Each zombie draws its own values at Start.
			attackDistance = AttackDistance.Random();
			attackDuration = AttackDuration.Random();
			diveDuration = DiveDuration.Random();
		}

		protected bool ShouldAttack()
		{
			GameObject character = StageManager.Current.Character;
			// Once IsAttacking is set, no further dive starts.
			return !IsAttacking && IsAlive() && IsInRange(character, attackDistance);
		}

		protected void Attack()
		{
			IsAttacking = true;
			_animator.SetTrigger("attack");
			MoveVertical(DiveSpeed);
			StartCoroutine(FlyAfter(diveDuration));
			// For example, with diveDuration 0.5 and attackDuration 1, it levels off at 0.5 s,
			// climbs at the opposite speed at 1.5 s and levels again at 2.0 s. The climb lasts as
			// long as the dive.
			StartCoroutine(FlyUpAfter(attackDuration + diveDuration));
			StartCoroutine(FlyAfter(diveDuration * 2f + attackDuration));
		}

		public void Awake()
		{
			_animator = GetComponent<Animator>();
		}

		public override void Start()
		{
			base.Start();
			InitAction();
		}

		protected override void FixedUpdate()
		{
			if (ShouldAttack())
			{
				Attack();
			}
			base.FixedUpdate();
		}
	}
}
