namespace DevilDash.Profiles {
  using System.Collections.Generic;
  using System;

  /// <summary>A ranking table</summary>
  [Serializable]
  public class RankingTable
  {
    public List<RankingInfo> Ranks;

	/// <summary>Maximum capacity</summary>
    public int Capacity = 10; // 10 limit
    
    public RankingTable(int capacity = 10) {
      this.Capacity = 10;
      this.Ranks = new List<RankingInfo>(this.Capacity);
    }
    
    private int findPlace(int score) {
      for (int i = 0; i < this.Ranks.Count; ++i) {
        // Ranks stay in descending order. Because the test is strict, a tie goes below the
        // existing entries, so older scores keep the higher place.
        if (score > this.Ranks[i].Score) {
          return i;
        }
      }
      // -1 means the score is not above any entry.
      return -1;
    }

    /// <summary>Register a new ranking info but cannot rank it that drops</summary>
    /// <returns>new rank's grade, or less than capacity</returns>
    public int Rank(RankingInfo info) {
      // Returns the zero-based place, or -1 when the score neither beats an entry nor fits in
      // spare room.
      int rank = this.findPlace(info.Score);
      if (rank >= 0) {
        this.Ranks.Insert(rank, info);
        if (this.Ranks.Count > this.Capacity) {
          // Trims overflow from the bottom. The new entry survives because it was inserted within
          // the old count.
          this.Ranks.RemoveRange(this.Capacity, this.Ranks.Count - this.Capacity);
        }
      }
      else if (this.Ranks.Count < this.Capacity) {
        rank = this.Ranks.Count;
        this.Ranks.Add(info);
      }
      return rank;
    }

    /// <summary>Get score at {n}th grade</summary>
    public int ScoreAt(int index) {
      // Indexes past the end read as 0, and a negative index throws.
      if (index >= this.Ranks.Count) {
        return 0;
      }
      else if (this.Ranks[index] == null) {
        return 0;
      }
      else {
        return this.Ranks[index].Score;
      }
    }

    /// <summary>Clear all records</summary>
    public void Clear() {
      this.Ranks.Clear();
    }
  }
}
