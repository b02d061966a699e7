/*
 * Copies one EnemyIntro's name, description and avatar sprite into the bound labels and image,
 * replacing whatever they showed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EnemyIntroBehaviour : MonoBehaviour
{
    public TextMeshProUGUI txtName;
    public TextMeshProUGUI txtDescription;
    public Image imgAvatar;

    public void Intro(EnemyIntro enemy)
    {
        txtName.text = enemy.enemyName;
        txtDescription.text = enemy.description;
        imgAvatar.sprite = enemy.avatar;
    }
}
