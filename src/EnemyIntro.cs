/*
 * Serializable enemy card: name, description text and avatar, placed by stage and level index.
 */
using UnityEngine;

[System.Serializable]
public class EnemyIntro
{
    public int stageIndex;
    public int levelIndex;
    public string enemyName;
    [TextArea(3, 10)]
    public string description;
    public Sprite avatar;
}
