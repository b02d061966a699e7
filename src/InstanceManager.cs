using UnityEngine;

// One instance per scene: set when it wakes, or found in the scene when asked for earlier.
public class InstanceManager<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }

    // Whether the manager's common settings apply to the objects that do not override them
    [Header("Use Common Settings")]
    public bool useCommonSettings;

    protected virtual void Awake()
    {
        instance = this as T;
    }
}
