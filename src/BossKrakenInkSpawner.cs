using UnityEngine;

namespace HA.BossKraken
{
    /// <summary>
    /// Screen overlay of the Kraken fight: the boss throws ink at one of the spawn positions and the
    /// ink splash is created there over the screen.
    /// </summary>
    public class BossKrakenInkSpawner : InstanceManager<BossKrakenInkSpawner>
    {
        public RectTransform[] spawnPositions;
        public GameObject inkPrefab;

        public RectTransform GetRandomSpawnPosition()
        {
            return spawnPositions[Random.Range(0, spawnPositions.Length)];
        }

        public void SpawnInk(Vector3 position)
        {
            var ink = SpawnerManager.Instance.Instantiate(inkPrefab, gameObject.transform, Vector3.zero);
            ink.transform.position = position;
        }
    }
}
