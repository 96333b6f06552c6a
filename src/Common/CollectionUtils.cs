/*
 * Extension helpers for converting sequences: one copies items into a list of a wider type, and
 * the other builds a dictionary from entries that supply their own key and value.
 */
namespace DevilDash.Common {
  using System.Collections.Generic;

using System;

internal static class CollectionUtils
  {
    static public List<Y> CastToList<X, Y>(this IEnumerable<X> source_collection)
    {
      // The check is on the static types, so an unassignable Y throws even for an empty source.
      if (typeof(Y).IsAssignableFrom(typeof(X))) {
        List<Y> destination_collection = new List<Y>();
        foreach (X item in source_collection) {
          destination_collection.Add((Y)(object)item);
        }
        return destination_collection;
      }
      else {
        throw new InvalidCastException();
      }
    }

    static public Dictionary<X, Y> ToDictionary<X, Y>(this List<IDictionaryEntriable<X, Y>> data)
    {
      Dictionary<X, Y> result = new Dictionary<X, Y>();
      foreach (var entry in data) {
        // A later entry with a duplicate key overwrites the earlier one instead of throwing.
        result[entry.DictionaryKey()] = entry.DictionaryValue();
      }
      return result;
    }
  }
}
