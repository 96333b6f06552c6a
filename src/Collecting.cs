/*
 * Collects items by proximity. On each physics step, every uncollected CollectableItem looks for a
 * Collector on the stage's current character that accepts it, then marks itself Collected and
 * passes its object to that collector once. The base Collector accepts items within the item's own
 * InterestDistance and returns them unchanged. VacuumCollector extends that reach by
 * VacuumDistance and, on collection, adds a PullableItem that moves the item toward the collector
 * on later physics steps.
 */
using UnityEngine;

namespace DevilDash
{
		class CollectableItem : MonoBehaviour
		{
			public bool Collected;
			public float InterestDistance;

			protected Collector FindCollector ()
			{
				GameObject character = StageManager.Current.Character;
				if (character == null)
					return null;

				Collector collector = character.GetComponent<Collector> ();
				// Returns null when there is no character, the character has no Collector, or the
				// item is out of that collector's reach.
				return (IsCollectableBy (collector)) ? collector :null;
			}

			protected bool IsCollectableBy (Collector collector)
			{
				return collector != null && collector.IsCollectable (this);
			}
			
			protected bool IsCollectable ()
			{
				return !Collected;
			}

			protected void FixedUpdate ()
			{
				if (IsCollectable()) {
					Collector coll = FindCollector ();
					if (coll != null) {
						// The flag is set before Collect, so from the next physics step on this
						// item stops searching and is never handed over twice.
						Collected = true;
						coll.Collect (this.gameObject);
					}
				}
			}
		}

		class Collector : MonoBehaviour
		{
				public virtual bool IsCollectable (CollectableItem item)
				{
						float distance = Vector2.Distance (transform.position, item.transform.position);
						return distance <= item.InterestDistance;
				}
				
				public virtual GameObject Collect (GameObject item)
				{
						return item;
				}
		}

		class PullableItem : MonoBehaviour
		{
				public bool Triggered = false;
				public GameObject Target = null;
				public float Force = 1f;

				protected void FixedUpdate ()
				{
						if (Triggered && Target != null) {
								MoveUpdate ();
						}
				}

				protected void MoveUpdate ()
				{
						Vector2 dir = Target.transform.position - transform.position;
						// The step is capped at Force for each physics step. For example, a target
						// 5 units away with Force 1 moves the item 1 unit, while a target 0.3 away
						// moves it the full 0.3, so it does not overshoot.
						Vector3 step = Vector3.ClampMagnitude (dir, Force);
						transform.Translate (step);
				}

				public void Pull (GameObject target = null, float force = 1f)
				{
						// A null target keeps whatever Target was already set, while the force and
						// the trigger are always updated.
						if (target != null) {
								Target = target;
						}

						Force = force;
						Triggered = true;
				}
		}

		class VacuumCollector : Collector
		{
				public float VacuumDistance = 10f;

				public override bool IsCollectable (CollectableItem item)
				{
						float distance = Vector2.Distance (transform.position, item.transform.position);
						// The reach adds both distances. For example, VacuumDistance 10 and an
						// item InterestDistance of 1.5 collect anything within 11.5 units.
						return distance <= (VacuumDistance + item.InterestDistance);
				}

				public void Pull (GameObject item)
				{
						// Each call adds a new PullableItem component, and CollectableItem's
						// Collected flag keeps this to one call per item.
						PullableItem pulling = item.AddComponent<PullableItem> ();
						pulling.Pull (this.gameObject);
				}

				public override GameObject Collect (GameObject item)
				{
						Pull (item);
						return item;
				}
		}
}
