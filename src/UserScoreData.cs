/*
 * Serializable holder for a player's list of per-level scores.
 */
using System.Collections.Generic;

[System.Serializable]
public class UserScoreData
{
    public List<UserScore> scores = new List<UserScore>();
}
