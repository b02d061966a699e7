/*
 * Sets objects to scales measured against another transform, or to an exact world scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class SetWorldScale : MonoBehaviour
{
    public GameObject[] objs;
    public Transform parent;

    public Vector3 scaleValue;

    [EditorButton]
    public void SetScaleGameObject()
    {
        foreach (var obj in objs)
        {
            var parentCache = obj.transform.parent;
            // Reparenting through the parent property keeps world scale. Scaling under parent and
            // then restoring the old parent leaves parent's scale times scaleValue.
            obj.transform.parent = parent;
            obj.transform.localScale = scaleValue;
            obj.transform.parent = parentCache;
        }
    }

    public void SetGlobalScale(Transform trans, Vector3 globalScale)
    {
        // Resetting first makes lossyScale reflect only the ancestors. An ancestor scale of 2 with
        // a target of 1 gives local 0.5.
        trans.localScale = Vector3.one;
        trans.localScale = new Vector3(globalScale.x / trans.lossyScale.x
            , globalScale.y / trans.lossyScale.y
            , globalScale.z / trans.lossyScale.z
        );
    }
}
