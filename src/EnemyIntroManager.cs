/*
 * Shows an introduction for one enemy, chosen by stage and level from the configured list, and
 * passes that entry to the intro behaviour. The close button hides this object and then runs
 * OnCompletedCloseBtn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EnemyIntroManager : InstanceManager<EnemyIntroManager>
{
    public Button closeBtn;
    public GameObject panel;
    public EnemyIntroBehaviour enemyIntroBehaviour;
    public Action OnCompletedCloseBtn;
    public EnemyIntro[] enemyIntros;

    private void Start()
    {
        closeBtn.onClick.AddListener(()=> {
            this.gameObject.SetActive(false);
            if (OnCompletedCloseBtn != null)
            {
                OnCompletedCloseBtn();
            }
        });
        
    }

    public void Show( int stageIndex, int levelIndex)
    {
        if (!panel.activeSelf)
        {
            panel.SetActive(true);
        }
        EnemyIntro enemy = null;
        // The loop does not break, so when several entries match, the last one wins. With no
        // match, null is passed to Intro.
        foreach (var item in enemyIntros)
        {
            if (item.levelIndex == levelIndex && item.stageIndex == stageIndex)
            {
                enemy = item;
            }
        }
        
        if (!enemyIntroBehaviour.gameObject.activeSelf)
        {
            enemyIntroBehaviour.gameObject.SetActive(true);
        }
        enemyIntroBehaviour.Intro(enemy);
    }

    /// <summary>
    /// Lets callers check whether an entry exists before calling Show. It returns at the first
    /// match.
    /// </summary>
    public bool HasEnemyIntro(int stageIndex, int levelIndex) {
        foreach (var item in enemyIntros)
        {
            if(item.stageIndex == stageIndex && item.levelIndex == levelIndex)
            {
                return true;
            }
        }
        return false;
    }

    public void Hide()
    {
        if (panel.activeSelf)
        {
            panel.SetActive(false);
        }
    }

    protected void OnDestroy()
    {
        closeBtn.onClick.RemoveAllListeners();

    }
}
