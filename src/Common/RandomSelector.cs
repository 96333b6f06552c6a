/*
 * Picks items at random, weighted by rate, by storing running totals of the rates and
 * binary-searching a uniform draw among them.
 */
namespace DevilDash.Common {
using System.Collections.Generic;
using UnityEngine;

public class RandomSelector<X>
{
	float sum = 0;
	List<X> items = new List<X>();
	List<float> rates = new List<float>();

	public RandomSelector ()
	{}

	public int Count {
		get {
			return this.items.Count;
		}
	}

	public void Add(X item, float rate = 1)
	{
		// Non-positive rates are dropped, so the totals stay strictly increasing, as BinarySearch
		// needs.
		if (rate <= 0) {
			return;
		}
		sum = sum + rate;
		this.items.Add (item);
		this.rates.Add (sum);
	}

	public X Select()
	{
		float value = UnityEngine.Random.Range(0, this.sum);
                // With rates 1 and 3 the totals are 1 and 4; a draw of 2.5 misses, ~pos is 1, and
                // the second item is returned.
                var pos = rates.BinarySearch(value);
                if (pos >= 0) {
                    return items [pos];
                } else {
                    return items [~pos];
                }
	}
}
}
