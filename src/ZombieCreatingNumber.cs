/*
 * Serializable pair of a zombie prefab and how many of it a subwave spawns.
 */
using UnityEngine;

[System.Serializable]
public class ZombieCreatingNumber
{
    public GameObject zombiePrefab;
    public int zombieNumber;
}
