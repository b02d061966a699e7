/*
 * Instance resolves lazily: first the cached copy, then one found in the loaded scenes, and
 * otherwise a new GameObject named after T with T added.
 */
using UnityEngine;

// One instance for the whole run: kept alive across scenes, a later copy destroys itself.
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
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
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        // If the object was already reached through Instance before its Awake, instance equals
        // this, so it is kept rather than destroyed.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        // Destroy is deferred, so a subclass's Awake continues after base.Awake and must check
        // Instance != this itself, as SoundManager does.
        instance = this as T;
        DontDestroyOnLoad(gameObject);
    }

    protected virtual void Start()
    {
    }
}
