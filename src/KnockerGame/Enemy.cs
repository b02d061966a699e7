/*
 * A zombie or hostage in a hole. Each time it is enabled it rises from downY to upY, stays up and
 * sinks back, the whole trip taking a random time between the min and max up-down intervals, then
 * reports OnAnimCompleted. A hit can land once per trip: it reports OnHit, plays the hit animation
 * when useHitAnim is set and sinks at once. Point is what the hit adds to the score; a hostage
 * carries negative values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace KnockerGame
{
    public class Enemy : MonoBehaviour
    {
        public int bonusEnemy = 1;
        public int bonusGold;
        public List<GameObject> rewards;

        public bool overridenCommonSettings;
        public float minIntervalUpdown = 1.5f;
        public float maxIntervalUpdown = 2f;
        public float upY = 0.2f;
        public float downY = -1.6f;
        public bool useHitAnim;
        public float intervalHitAnim = 0.3f;
        public float intervalSinking = 0.15f;

        [HideInInspector]
        public HoleScript hole;
        [HideInInspector]
        public BoxCollider2D colliderMask;

        public Action<Enemy> OnHit;
        public Action<Enemy> OnAnimCompleted;

        private Animator animator;
        private Collider2D[] colliders;
        private bool isHit;

        public Point Point
        {
            get { return new Point(bonusEnemy, bonusGold); }
        }

        void Awake()
        {
            animator = GetComponent<Animator>();
            colliders = GetComponentsInChildren<Collider2D>(true);
        }

        void OnEnable()
        {
            isHit = false;
            SetCollidersEnabled(true);
            StartCoroutine(UpDown());
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Only the part above the hole can be touched: the point has to lie in the hole's mask.
        /// </summary>
        public bool IsTouchedInMask(Vector3 worldPoint)
        {
            return colliderMask == null || colliderMask.OverlapPoint(worldPoint);
        }

        public void Hit()
        {
            if (isHit)
                return;
            isHit = true;
            // Without its colliders the enemy cannot be picked again while it sinks.
            SetCollidersEnabled(false);

            if (OnHit != null)
            {
                OnHit(this);
            }
            if (bonusEnemy > 0)
            {
                EventManager.Instance.TriggerEvent(new OnMiniGameRatFightZombieDead());
            }

            StopAllCoroutines();
            StartCoroutine(Sink());
        }

        IEnumerator UpDown()
        {
            float interval = UnityEngine.Random.Range(minIntervalUpdown, maxIntervalUpdown);
            yield return StartCoroutine(MoveY(downY, upY, interval * 0.25f));
            yield return new WaitForSeconds(interval * 0.5f);
            yield return StartCoroutine(MoveY(upY, downY, interval * 0.25f));
            Completed();
        }

        IEnumerator Sink()
        {
            if (useHitAnim && animator != null)
            {
                animator.Play("enemy_hit");
                yield return new WaitForSeconds(intervalHitAnim);
            }
            yield return StartCoroutine(MoveY(transform.localPosition.y, downY, intervalSinking));
            Completed();
        }

        IEnumerator MoveY(float fromY, float toY, float duration)
        {
            float time = 0;
            while (time < duration)
            {
                time += Time.deltaTime;
                SetY(Mathf.Lerp(fromY, toY, time / duration));
                yield return null;
            }
            SetY(toY);
        }

        void SetY(float y)
        {
            Vector3 position = transform.localPosition;
            position.y = y;
            transform.localPosition = position;
        }

        void SetCollidersEnabled(bool isEnabled)
        {
            foreach (var item in colliders)
            {
                item.enabled = isEnabled;
            }
        }

        void Completed()
        {
            if (OnAnimCompleted != null)
            {
                OnAnimCompleted(this);
            }
        }
    }
}
