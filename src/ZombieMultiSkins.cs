/*
 * Returns a random prefab from its array; an empty array throws.
 */
using UnityEngine;

public class ZombieMultiSkins : MonoBehaviour
{
    public GameObject[] zombiePrefabs;

    public GameObject GetRandomZombiePrefab()
    {
        return zombiePrefabs[Random.Range(0, zombiePrefabs.Length)];
    }
}
