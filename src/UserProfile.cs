/*
 * ToMap converts the profile into nested string-keyed dictionaries and a list, using the same key
 * names as the fields.
 */
using System.Collections.Generic;

// A player's profile as stored in the online database under "user-profile/<fbid>".
[System.Serializable]
public class UserProfile
{
    public string fbid;
    public string name;
    public string picture;
    public int highest_stage;
    public int highest_level;
    public long total_score;
    public string fcm_token;
    public UserScoreData scoreData = new UserScoreData();

    public Dictionary<string, object> ToMap()
    {
        var scores = new List<object>();
        // A null scoreData or score list still writes scoreData, with an empty scores list.
        if (scoreData != null && scoreData.scores != null)
        {
            foreach (var userScore in scoreData.scores)
            {
                var scoreMap = new Dictionary<string, object>();
                scoreMap["stage"] = userScore.stage;
                scoreMap["level"] = userScore.level;
                scoreMap["stars"] = userScore.stars;
                scoreMap["score"] = userScore.score;
                scores.Add(scoreMap);
            }
        }

        var result = new Dictionary<string, object>();
        result["fbid"] = fbid;
        result["name"] = name;
        result["picture"] = picture;
        result["highest_stage"] = highest_stage;
        result["highest_level"] = highest_level;
        result["total_score"] = total_score;
        result["fcm_token"] = fcm_token;
        // Scores nest as scoreData, then scores, then one map per level, e.g. {stage: 1, level: 2,
        // stars: 3, score: 1500}.
        result["scoreData"] = new Dictionary<string, object> { { "scores", scores } };
        return result;
    }
}
