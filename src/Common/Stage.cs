/*
 * Serializable stage record with difficulty, environment and state; new stages start with the
 * shared default environment.
 */
using UnityEngine;

namespace DevilDash.Common {
[System.Serializable]
public class Stage
{
  public int Difficulty;
  public Environment Environment;
  public StageState State;
  
  public Stage(int difficulty = 1) {
    this.Difficulty = difficulty;
    this.Environment = Environment.DEFAULT;
  }
}
}
