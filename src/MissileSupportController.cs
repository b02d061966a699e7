/*
 * Calls missiles down from above the screen. The player's support call drops totalMissiles at
 * random points of the battle field one after another, raising OnSupportMissileCall when it starts
 * and again when the last missile has exploded (the player cannot be hurt in between). Grenades
 * that call a few missiles at given points skip those events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MissileSupportController : InstanceManager<MissileSupportController>
{
    [Header("Missiles")]
    public GameObject missilePrefab;
    public int totalMissiles = 10;
    public float damage = 500f;
    public float radius = 1.5f;
    public float intervalSpawn = 0.2f;
    public float spawnHeight = 10f;

    [Header("Targets, in viewport space")]
    public Vector2 targetViewportMin = new Vector2(0.1f, 0.35f);
    public Vector2 targetViewportMax = new Vector2(0.9f, 0.9f);

    public void SpawnMissiles()
    {
        StartCoroutine(IE_SpawnSupportMissiles());
    }

    public void SpawnMissiles(List<Vector2> positions, float damage, float radius)
    {
        StartCoroutine(IE_SpawnMissiles(positions, damage, radius));
    }

    private IEnumerator IE_SpawnSupportMissiles()
    {
        EventManager.Instance.TriggerEvent(new OnSupportMissileCall { isCompleted = false });

        List<Vector2> positions = new List<Vector2>();
        for (int i = 0; i < totalMissiles; i++)
        {
            positions.Add(GetRandomTargetPosition());
        }

        yield return StartCoroutine(IE_SpawnMissiles(positions, damage, radius));

        EventManager.Instance.TriggerEvent(new OnSupportMissileCall { isCompleted = true });
    }

    private IEnumerator IE_SpawnMissiles(List<Vector2> positions, float damage, float radius)
    {
        List<GameObject> missiles = new List<GameObject>();
        foreach (var position in positions)
        {
            missiles.Add(SpawnMissile(position, damage, radius));
            yield return new WaitForSeconds(intervalSpawn);
        }

        // A missile is recycled once it has exploded.
        while (missiles.Exists(m => m != null && m.activeInHierarchy))
        {
            yield return null;
        }
    }

    private GameObject SpawnMissile(Vector2 position, float damage, float radius)
    {
        GameObject missile = SpawnerManager.Instance.Instantiate(missilePrefab);
        Vector3 startPosition = missile.transform.position;
        startPosition.x = position.x;
        startPosition.y = position.y + spawnHeight;
        missile.transform.position = startPosition;

        GrenadeMissileSupport grenade = missile.GetComponent<GrenadeMissileSupport>();
        grenade.damage = damage;
        grenade.radius = radius;
        missile.GetComponent<NormalGrenadeMover>().ToPosition = position;
        grenade.Active();

        return missile;
    }

    private Vector2 GetRandomTargetPosition()
    {
        Vector3 viewportPosition = new Vector3(Random.Range(targetViewportMin.x, targetViewportMax.x), Random.Range(targetViewportMin.y, targetViewportMax.y), 0f);
        return Camera.main.ViewportToWorldPoint(viewportPosition);
    }
}
