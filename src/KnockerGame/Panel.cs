/*
 * A base for UI panels that turns enabling and disabling the GameObject into the OnBecameVisible
 * and OnBecameInvisible callbacks; subclasses must call base in their overrides to keep them.
 */
using UnityEngine;

namespace KnockerGame
{
    public class Panel : MonoBehaviour
    {

        public System.Action OnBecameVisible;
        public System.Action OnBecameInvisible;

        protected virtual void OnEnable()
        {
            if (OnBecameVisible != null)
            {
                OnBecameVisible();
            }
        }

        protected virtual void OnDisable()
        {
            if (OnBecameInvisible != null)
            {
                OnBecameInvisible();
            }

        }
    }
}
