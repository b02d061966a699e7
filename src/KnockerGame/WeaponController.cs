/*
 * Turns touches into hits. Each touch start on an object in enemyLayer is traced up the parent
 * chain to an Enemy and checked against that enemy's mask. A hit then swings the hammer at the
 * point, hits the enemy, adds its score, shows HUD text, effects and sound for the current mode,
 * and passes on any rewards. Touch input stays off until GameManager reports the game ready, and
 * turns off again when the game finishes.
 */
using HedgehogTeam.EasyTouch;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace KnockerGame
{
    public class WeaponController : MonoBehaviour
    {
        public LayerMask enemyLayer;
        public GameObject hammer;

        private Animator animator;

        public GameObject[] normalCoinsTextEffects;

        public GameObject[] hostageCoinsTextEffects;
        public GameObject[] halloweenCoinsTextEffects;

        public GameObject deadEffectPrefab;

        public float intervalWeaponAnim = 0.3f;

        private string goldFormatStr = "+{0}";
        private string hostageFormatStr = "{0}";

        /// <summary>
        /// Gold value at or above which normal mode uses the halloween text effects; e.g. 150 picks
        /// a normal effect and 200 picks a halloween one.
        /// </summary>
        public int halloweenLimitCoinValue = 200;
        void Start()
        {
            // Input starts disabled and is turned on only by OnGameReady or SetEnabled, so touches
            // made before the game is ready do nothing.
            EasyTouch.SetEnabled(false);
            if (GameManager.Instance != null)
            {
                GameManager.Instance.OnGameReady += OnGameReady;
                GameManager.Instance.OnGameFinished += OnGameFinished;
            }
            // The animator is cached before the hammer is hidden.
            animator = hammer.GetComponent<Animator>();
            hammer.SetActive(false);
        }

        private void OnGameFinished(bool obj)
        {
            EasyTouch.SetEnabled(false);
        }

        private void OnGameReady()
        {
            EasyTouch.SetEnabled(true);
        }

        void Update()
        {
            Gesture gesture = EasyTouch.current;

            // Layer test: 1 shifted by the picked object's layer gives that layer's bit, which is
            // ANDed with the mask; e.g. layer 8 gives 256 and passes only if bit 8 is set in
            // enemyLayer.
            if (gesture.type == EasyTouch.EvtType.On_TouchStart && gesture.GetCurrentPickedObject(false) != null && ((enemyLayer.value & 1 << gesture.GetCurrentPickedObject(false).layer) != 0))
            {
                Enemy enemy = GetEnemyOnParent(gesture.GetCurrentPickedObject(false));

                Vector3 worldPoint = Camera.main.ScreenToWorldPoint(gesture.position);
                // z is cleared so the touch point lies in the plane used by the mask test and the
                // effects.
                worldPoint.z = 0;

                // A touch on the collider but outside the enemy's mask is ignored: no hammer, no
                // score and no sound.
                if (enemy == null || !enemy.IsTouchedInMask(worldPoint))
                {
                    return;
                }

                // Stopping the running coroutines cuts a previous swing short, so the hammer moves
                // to the new point and its hide timer starts again.
                StopAllCoroutines();
                StartCoroutine(Attack(worldPoint));
                enemy.Hit();

				if(InstanceManager<ScoreManager>.Instance != null)
				{
					// The score is skipped when no ScoreManager exists; the hit feedback still
					// runs.
					InstanceManager<ScoreManager>.Instance.AddPoint(enemy.Point);
				}


				// Only NORMAL and REWARD show feedback; any other mode gets only the score,
				// rewards and sound.
				switch (GameManager.Instance.GameMode)
                {
                    case GAME_MODE.NORMAL:
                        OnHitEnemyNormalMode(enemy, worldPoint);
                        break;
                    case GAME_MODE.REWARD:
                        OnHitEnemyRewardMode(enemy, worldPoint);
                        break;
                    default:
                        break;
                }

                if (InstanceManager<RewardManager>.Instance != null)
				{
					if (enemy.rewards != null && enemy.rewards.Count > 0)
					{
						InstanceManager<RewardManager>.Instance.Reward(enemy.rewards);
					}
				}

				InstanceManager<SoundManager>.Instance.PlayZombieHitSound();
			}
        }

        /// <summary>
        /// Reward mode decides by enemyNumber. Zero or more counts as a zombie: gold text, a death
        /// effect at the touch point and a normal coin effect. A negative value counts as a
        /// hostage: lives text, a hostage effect and the hostage sound.
        /// </summary>
        private void OnHitEnemyRewardMode(Enemy enemy, Vector3 worldPoint)
        {
            if (enemy.Point.enemyNumber >= 0)
            {
                if (InstanceManager<HUDManager>.Instance != null)
                {
                    // e.g. an enemyNumber of 1 shows "+1"; the hostage format has no plus sign, so
                    // a negative value keeps its own minus sign.
                    InstanceManager<HUDManager>.Instance.ShowHudGoldText(string.Format(goldFormatStr, enemy.Point.enemyNumber.ToString()), enemy.hole.transform.position);
                }

                GameObject deadEffect = SpawnerManager.Instance.Instantiate(deadEffectPrefab);
                deadEffect.transform.position = worldPoint;

                int random = Random.Range(0, normalCoinsTextEffects.Length);
                GameObject coinsTextEffect = normalCoinsTextEffects[random];
                GameObject textEffect = SpawnerManager.Instance.Instantiate(coinsTextEffect);
                // The offset is read from the spawned instance, so every effect prefab needs a
                // BangTextEffect; the text is placed at the hole, not at the touch point.
                textEffect.transform.position = enemy.hole.transform.position + textEffect.GetComponent<BangTextEffect>().bangEffectOffset;

                InstanceManager<SoundManager>.Instance.PlayZombieHitSound();
            }
            else
            {
                if (InstanceManager<HUDManager>.Instance != null)
                {
                    InstanceManager<HUDManager>.Instance.ShowHudLivesText(string.Format(hostageFormatStr, enemy.Point.enemyNumber.ToString()), enemy.hole.transform.position);
                }

                int random = Random.Range(0, hostageCoinsTextEffects.Length);
                GameObject coinsTextEffect = hostageCoinsTextEffects[random];
                GameObject textEffect = SpawnerManager.Instance.Instantiate(coinsTextEffect);
                textEffect.transform.position = enemy.hole.transform.position + textEffect.GetComponent<BangTextEffect>().bangEffectOffset;

                InstanceManager<SoundManager>.Instance.PlayHostageHitSound();
            }
        }

        /// <summary>
        /// Normal mode decides the same way by goldNumber, and also switches to the halloween
        /// effect set once the gold value reaches halloweenLimitCoinValue.
        /// </summary>
        private void OnHitEnemyNormalMode(Enemy enemy, Vector3 worldPoint)
        {
            if (enemy.Point.goldNumber >= 0)
            {
                if (InstanceManager<HUDManager>.Instance != null)
                {
                    InstanceManager<HUDManager>.Instance.ShowHudGoldText(string.Format(goldFormatStr, enemy.Point.goldNumber.ToString()), enemy.hole.transform.position);
                }

                GameObject deadEffect = SpawnerManager.Instance.Instantiate(deadEffectPrefab);
                deadEffect.transform.position = worldPoint;

                //for halloween and normal
                if (enemy.Point.goldNumber < halloweenLimitCoinValue)
                {
                    int random = Random.Range(0, normalCoinsTextEffects.Length);
                    GameObject coinsTextEffect = normalCoinsTextEffects[random];
                    GameObject textEffect = SpawnerManager.Instance.Instantiate(coinsTextEffect);
                    textEffect.transform.position = enemy.hole.transform.position + textEffect.GetComponent<BangTextEffect>().bangEffectOffset;
                }
                else
                {

                    int random = Random.Range(0, halloweenCoinsTextEffects.Length);
                    GameObject coinsTextEffect = halloweenCoinsTextEffects[random];
                    GameObject textEffect = SpawnerManager.Instance.Instantiate(coinsTextEffect);
                    textEffect.transform.position = enemy.hole.transform.position + textEffect.GetComponent<BangTextEffect>().bangEffectOffset;

                }

                InstanceManager<SoundManager>.Instance.PlayZombieHitSound();

            }
            else
            {
                if (InstanceManager<HUDManager>.Instance != null)
                {
                    InstanceManager<HUDManager>.Instance.ShowHudLivesText(string.Format(hostageFormatStr, enemy.Point.goldNumber.ToString()), enemy.hole.transform.position);
                }

                int random = Random.Range(0, hostageCoinsTextEffects.Length);
                GameObject coinsTextEffect = hostageCoinsTextEffects[random];
                GameObject textEffect = SpawnerManager.Instance.Instantiate(coinsTextEffect);
                textEffect.transform.position = enemy.hole.transform.position + textEffect.GetComponent<BangTextEffect>().bangEffectOffset;

                InstanceManager<SoundManager>.Instance.PlayHostageHitSound();
            }
        }

        /// <summary>
        /// Climbs the parents while they stay on an enemy layer and returns the first Enemy found.
        /// It returns null at the first parent outside the mask, or at the root.
        /// </summary>
        public Enemy GetEnemyOnParent(GameObject pickedObject)
        {
            Enemy enemy = pickedObject.GetComponent<Enemy>();

            if (enemy != null)
            {
                return enemy;
            }

            if (pickedObject.transform.parent != null && ((enemyLayer.value & 1 << pickedObject.transform.parent.gameObject.layer) != 0))
            {
                return GetEnemyOnParent(pickedObject.transform.parent.gameObject);
            }

            return null;
        }

        /// <summary>
        /// Places the hammer at the touch point, plays hammer_hit and hides the hammer after
        /// intervalWeaponAnim seconds of scaled time.
        /// </summary>
        IEnumerator Attack(Vector3 pos)
        {
            hammer.transform.position = pos;
            hammer.SetActive(true);
            animator.Play("hammer_hit");
            yield return new WaitForSeconds(intervalWeaponAnim);
            hammer.SetActive(false);
        }

        /// <summary>
        /// Switches touch input directly; a later OnGameReady or OnGameFinished sets it again.
        /// </summary>
        public void SetEnabled(bool isEnabled)
        {
            EasyTouch.SetEnabled(isEnabled);
        }

    }

}
