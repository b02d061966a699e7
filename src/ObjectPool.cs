/*
 * Spawn hands out the newest pooled instance of a prefab, or instantiates one, then places it
 * under the given parent and records the prefab it came from. Recycle looks up that record to file
 * the object back under its prefab, and RecycleAll does this for every object still out.
 */
using System.Collections.Generic;
using UnityEngine;

// Keeps recycled objects inactive under the pool and hands them out again for the same prefab
public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Prefab to its inactive instances, used last in, first out.
    /// </summary>
    private readonly Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>();
    /// <summary>
    /// Spawned instance to its prefab; an object is in this map or in a pool list, not both.
    /// </summary>
    private readonly Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>();

    public GameObject Spawn(GameObject prefab)
    {
        // Uses the prefab's own position and rotation; with a null parent these local values are
        // world values.
        return Spawn(prefab, null, prefab.transform.position, prefab.transform.rotation);
    }

    public GameObject Spawn(GameObject prefab, Transform parent, Vector3 position)
    {
        return Spawn(prefab, parent, position, prefab.transform.localRotation);
    }

    public GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Spawn(prefab, null, position, rotation);
    }

    private GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        GameObject obj = null;
        List<GameObject> pooled;
        if (pooledObjects.TryGetValue(prefab, out pooled))
        {
            // Pooled objects destroyed from outside are left out
            while (obj == null && pooled.Count > 0)
            {
                obj = pooled[pooled.Count - 1];
                pooled.RemoveAt(pooled.Count - 1);
            }
        }
        if (obj == null)
        {
            obj = Instantiate(prefab);
        }

        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = position;
        obj.transform.localRotation = rotation;
        // Resets scale so changes made while the object was out do not carry over.
        obj.transform.localScale = prefab.transform.localScale;
        spawnedObjects[obj] = prefab;
        obj.SetActive(true);
        return obj;
    }

    public void Recycle(GameObject obj)
    {
        GameObject prefab;
        // An object this pool did not spawn, or one already recycled, is destroyed instead.
        if (!spawnedObjects.TryGetValue(obj, out prefab))
        {
            Destroy(obj);
            return;
        }
        spawnedObjects.Remove(obj);

        List<GameObject> pooled;
        if (!pooledObjects.TryGetValue(prefab, out pooled))
        {
            pooled = new List<GameObject>();
            pooledObjects[prefab] = pooled;
        }
        obj.SetActive(false);
        obj.transform.SetParent(transform, false);
        pooled.Add(obj);
    }

    public void RecycleAll()
    {
        // Iterates a copy of the keys because Recycle removes entries from the map.
        foreach (var obj in new List<GameObject>(spawnedObjects.Keys))
        {
            if (obj == null)
                spawnedObjects.Remove(obj);
            else
                Recycle(obj);
        }
    }
}
