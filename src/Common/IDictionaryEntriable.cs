namespace DevilDash.Common {
  /// <summary>
  /// An entry that CollectionUtils.ToDictionary turns into one key and value.
  /// </summary>
  public interface IDictionaryEntriable<X, Y>
  {
    X DictionaryKey();
    Y DictionaryValue();
  }
}
