using UnityEngine;

/// <summary>
/// Keeps the level's score: every dead enemy adds its max health, and the total is shown on the
/// game play screen in the same seven digits as the victory and game over menus.
/// </summary>
public class ScoreController : MonoBehaviour
{
    private int currentScore;

    public int CurrentScore
    {
        get { return currentScore; }
    }

    private void Start()
    {
        EventManager.Instance.AddListener<OnEnemyDead>(OnEnemyDead);
        ShowScore();
    }

    private void OnDestroy()
    {
        EventManager.Instance.RemoveListener<OnEnemyDead>(OnEnemyDead);
    }

    private void OnEnemyDead(OnEnemyDead eventParam)
    {
        currentScore += Mathf.RoundToInt(eventParam.deadEnemy.maxHealth);
        ShowScore();
    }

    private void ShowScore()
    {
        if (Menu<GamePlayMenu>.Instance != null)
        {
            Menu<GamePlayMenu>.Instance.scoreText.text = currentScore.ToString("D7");
        }
    }
}
