using DG.Tweening;
using UnityEngine;

namespace KnockerGame
{
    // A comic hit word that pops up above the hole and goes back to the pool after lifeTime.
    public class BangTextEffect : MonoBehaviour
    {
        public Vector3 bangEffectOffset;
        public float popDuration = 0.15f;
        public float lifeTime = 0.6f;

        void OnEnable()
        {
            Vector3 scale = transform.localScale;
            transform.localScale = Vector3.zero;
            transform.DOScale(scale, popDuration).SetEase(Ease.OutBack);
            Invoke("Despawn", lifeTime);
        }

        void OnDisable()
        {
            CancelInvoke();
        }

        void Despawn()
        {
            SpawnerManager.Instance.Destroy(gameObject);
        }
    }
}
