namespace DevilDash.Profiles {
  using System;

  /// <summary>A datum of community's ranking</summary>
  [Serializable]
  public class RankingInfo : IComparable<RankingInfo>
  {
    /// <summary>Best score the person</summary>
    public int Score;

    /// <summary>The score at</summary>
    public DateTime CreatedAt;

    public RankingInfo(int score = 0) {
      this.Score = score;
      // Defaults to local now. Reload overwrites this with the stored value.
      this.CreatedAt = System.DateTime.Now;
    }

    public int CompareTo(RankingInfo other) {
      // Compares by score only, ascending. Equal scores compare equal whatever their CreatedAt.
      return this.Score.CompareTo(other.Score);
    }
  }
}
