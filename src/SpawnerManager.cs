/*
 * A singleton that survives scene loads and routes object creation and destruction through an
 * ObjectPool. Awake keeps the first instance and destroys any duplicate's GameObject. On every
 * scene load it makes sure a pool exists, which is otherwise created lazily from the
 * ObjectPoolMain prefab. Instantiate spawns from the pool, and Destroy and RecycleAll hand objects
 * back to it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpawnerManager : MonoBehaviour
{
    private static SpawnerManager instance;
    public static SpawnerManager Instance
    {
        get
        {
            // Falls back to a scene search when no Awake has set the instance yet, and stays null
            // if none exists.
            if (instance == null)
            {
                instance = FindObjectOfType<SpawnerManager>();
            }
            return instance;
        }
    }

    public GameObject ObjectPoolMain;

    private ObjectPool pooler;
    public ObjectPool Pooler
    {
        get
        {
            if (pooler == null)
            {
                CreatePool();
            }
            return pooler;
        }
        set
        {
            pooler = value;
        }
    }

    private void Awake()
    {
        InitSingleTon();
        // This duplicate's GameObject was just destroyed, so it must not subscribe to sceneLoaded.
        if (instance != this)
            return;

        SceneManager.sceneLoaded += (scene, mode) =>
        {
            CreatePool();
        };
    }

    private void InitSingleTon()
    {
        if (instance != null && instance.GetInstanceID() != this.GetInstanceID())
        {
            DestroyImmediate(this.gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
    }

    private void CreatePool()
    {
        // Replaces the pool only once pooler compares equal to null, which Unity also reports for
        // a destroyed object.
        if (pooler != null)
            return;
        pooler = UnityEngine.Object.Instantiate<GameObject>(ObjectPoolMain).GetComponent<ObjectPool>();
    }

    public GameObject Instantiate(GameObject prefab)
    {
        return Pooler.Spawn(prefab);
    }

    public GameObject Instantiate(GameObject prefab, Transform parent, Vector3 position)
    {
        return Pooler.Spawn(prefab, parent, position);
    }

    public GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Pooler.Spawn(prefab, position, rotation);
    }


    public void Destroy(GameObject gameObj)
    {
        if (gameObj == null)
            return;
        Pooler.Recycle(gameObj);
    }

    public void RecycleAll()
    {
        Pooler.RecycleAll();
    }
}
