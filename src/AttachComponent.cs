/*
 * Keeps a GameObject on a target transform's position each frame after StartAttach is called. Once
 * the target is destroyed or deactivated, it destroys itself after delayHide seconds. IsActive
 * gates the following and is cleared when the component is disabled.
 */
using UnityEngine;

public class AttachComponent : MonoBehaviour
{
    public float delayHide = 3.5f;

    protected Transform targetTransform;
    protected bool IsActive;

    protected virtual void OnDisable()
    {
        IsActive = false;
    }

    public virtual void StartAttach(Transform target)
    {
        targetTransform = target;
        gameObject.transform.position = targetTransform.position;
        IsActive = true;
    }

    protected virtual void Update()
    {
        if (!IsActive) return;

        if (IsTargetGone())
        {
            // Hide runs delayHide seconds later, and the object stays where the target was last
            // seen until then.
            Invoke("Hide", delayHide);
        }
        else
        {
            gameObject.transform.position = targetTransform.position;
        }
    }

    protected virtual void Hide()
    {
        Destroy(gameObject);
    }

    protected virtual bool IsTargetGone()
    {
        // Unity makes a destroyed object compare equal to null, so a destroyed target counts as
        // gone.
        if (targetTransform == null) return true;
        if (!targetTransform.gameObject.activeSelf) return true;

        return false;
    }
}
