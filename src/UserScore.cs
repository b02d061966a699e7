// One level's stars and score in a player's online profile.
[System.Serializable]
public class UserScore
{
    public int stage;
    public int level;
    public int stars;
    public int score;

    public UserScore(int stage, int level, int stars, int score)
    {
        this.stage = stage;
        this.level = level;
        this.stars = stars;
        this.score = score;
    }
}
