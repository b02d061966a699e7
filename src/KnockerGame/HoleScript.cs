/*
 * Runs one hole of the tapping game. At start it collects its enemies, cuts their gold by game
 * mode, copies shared timing from HoleManager, hides them and subscribes to GameManager. When the
 * game is ready it waits, then shows one random enemy. Each finished enemy animation hides that
 * enemy and schedules the next one after a random delay. When the game finishes, pending shows and
 * coroutines are cancelled, enemies are hidden and scheduling is switched off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace KnockerGame
{
    public class HoleScript : MonoBehaviour
    {
        public Enemy[] enemies;
        public float maxIntervalEnemyDelayAppearing = 1f;
        public float minIntervalEnemyDelayAppearing = 1f;
        public float intervalDelayTimeStart = 0.5f;
        /// <summary>
        /// Cleared only when the game finishes. Once it is false, no further ShowEnemy call is
        /// scheduled.
        /// </summary>
        private bool isEnabled = true;
        public SpriteMask mask;

        private List<Enemy> enemyList;

        public SortingGroup sortingGroup;
        public int sortingGroupOrder;
        public int minMaskOrder;
        public int maxMaskOrder;

        public bool overridenCommonSettings;

        public BoxCollider2D colliderMask;

        void Start()
        {
            // The front and back orders set the sorting range the SpriteMask acts on, alongside
            // the hole's SortingGroup order.
            mask.frontSortingOrder = maxMaskOrder;
            sortingGroup.sortingOrder = sortingGroupOrder;
            mask.backSortingOrder = minMaskOrder;

            enemyList = new List<Enemy>();
            // With no enemies assigned in the Inspector, the hole falls back to the Enemy
            // components found under it.
            if (enemies == null || enemies.Length == 0)
                enemies = GetComponentsInChildren<Enemy>();

            foreach (Enemy enemy in enemies)
            {
                enemy.OnHit = OnHit;
                enemy.OnAnimCompleted = OnEnemyAnimCompleted;

                enemy.colliderMask = colliderMask;
                // NORMAL keeps a fifth of the gold, truncated: 12 becomes 2, from 2.4. REWARD
                // removes the gold, and other modes leave it unchanged.
                switch (GameManager.Instance.GameMode)
                {
                    case GAME_MODE.NORMAL:
                        enemy.bonusGold = (int) (enemy.bonusGold * 0.2f);
                        if (enemy.bonusGold < 0)
                            enemy.bonusEnemy = 0;
                        break;
                    case GAME_MODE.REWARD:
                        enemy.bonusGold = 0;
                        break;
                }

                enemyList.Add(enemy);

                if (HoleManager.Instance != null && HoleManager.Instance.useCommonSettings)
                {
                    if (!enemy.overridenCommonSettings)
                    {
                        enemy.maxIntervalUpdown = HoleManager.Instance.maxIntervalUpdown;
                        enemy.minIntervalUpdown = HoleManager.Instance.minIntervalUpdown;
                        enemy.upY = HoleManager.Instance.upY;
                        enemy.downY = HoleManager.Instance.downY;
                        enemy.useHitAnim = HoleManager.Instance.useHitAnim;
                    }
                    // This runs inside the enemy loop, so the hole takes its own delays from
                    // HoleManager only if it has at least one enemy.
                    if (!overridenCommonSettings)
                    {
                        maxIntervalEnemyDelayAppearing = HoleManager.Instance.maxIntervalEnemyDelayAppearing;
                        minIntervalEnemyDelayAppearing = HoleManager.Instance.minIntervalEnemyDelayAppearing;
                    }
                }

                enemy.hole = this;
                // Enemies start hidden, and ShowEnemy activates them one at a time.
                enemy.gameObject.SetActive(false);
            }

            if (GameManager.Instance != null)
            {
                // Because the subscription happens in Start, the hole must have started before
                // these events are raised in order to take part in the round.
                GameManager.Instance.OnGameReady += OnGameReady;
                GameManager.Instance.OnGameFinished += OnGameFinished;
            }
        }


        void OnGameFinished(bool obj)
        {
            // CancelInvoke drops a pending ShowEnemy, and StopAllCoroutines stops an Execute that
            // is still waiting out its start delay.
            CancelInvoke();
            StopAllCoroutines();
            foreach (var item in enemyList)
            {
                if (item.gameObject.activeInHierarchy)
                    item.gameObject.SetActive(false);
            }
            isEnabled = false;
        }


        void OnGameReady()
        {
            StartCoroutine(Execute());
        }

        void OnDisable()
        {
            StopCoroutine(Execute());
        }

        void DelayShowEnemyRandomly(float delayTime)
        {
            if (isEnabled == false)
                return;
            Invoke("ShowEnemy", delayTime);
        }

        void OnEnemyAnimCompleted(Enemy enemy)
        {
            // An index in enemyList matches the same index in enemies, because Start fills
            // enemyList in the order of enemies.
            int index = enemyList.IndexOf(enemy);
            if (index >= 0 && index < enemies.Length)
            {
                enemies[index].gameObject.SetActive(false);
            }
            // Schedules the next appearance, so the hole keeps cycling: show, animate, hide, wait,
            // show again.
            DelayShowEnemyRandomly(UnityEngine.Random.Range(minIntervalEnemyDelayAppearing, maxIntervalEnemyDelayAppearing));
        }



        IEnumerator Execute()
        {
            yield return new WaitForSeconds(intervalDelayTimeStart);
            // The first enemy appears between 0 and 0.5 seconds after the start delay.
            DelayShowEnemyRandomly(UnityEngine.Random.Range(0, 0.5f));
        }

        void ShowEnemy()
        {
            // Random.Range with ints excludes the maximum, so the pick runs from 0 to Length - 1.
            // The same enemy may be chosen again.
            int enemyIndex = UnityEngine.Random.Range(0, enemies.Length);
            enemies[enemyIndex].gameObject.SetActive(true);
        }

        void OnHit(Enemy enemy)
        {
        }
    }
}
