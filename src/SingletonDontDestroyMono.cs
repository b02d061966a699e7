/*
 * A generic singleton component that survives scene loads. The first instance to wake registers
 * itself and is marked DontDestroyOnLoad. Any later duplicate destroys its whole GameObject at
 * once. Instance falls back to a scene search when nothing has registered yet.
 */
using UnityEngine;

public class SingletonDontDestroyMono<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<T>();

            return instance;
        }
    }
    private static T instance;

    protected virtual void Awake()
    {
        InitSingleTon();
    }

    private void InitSingleTon()
    {
        if (instance != null && instance.GetInstanceID() != this.GetInstanceID())
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            instance = this as T;
            DontDestroyOnLoad(this.gameObject);
        }
    }
}
