using UnityEngine;

/// <summary>
/// Auto rotate object to player position
/// Note: This component suport for flame thrower weapon
/// </summary>
public class AutoRotateToPlayer : MonoBehaviour
{
    public bool IsRotateOnUpdate;

    private Transform playerTransform;

    // For calculate with flame
    public float extraAngle = 180;

    private void Awake()
    {
        CachePlayerTransform();
    }

    private void CachePlayerTransform()
    {
        if (playerTransform != null)
            return;

        playerTransform = Finder.Instance.playerController.gameObject.transform;
    }

    private void OnEnable()
    {
        CachePlayerTransform();
        RotateToPlayer();
    }

    private void Update()
    {
        if (!IsRotateOnUpdate)
            return;

        RotateToPlayer();
    }

    private void RotateToPlayer()
    {
        HA_RotateHelper.Instance.LookAtDestination(gameObject, playerTransform.position, extraAngle);
    }
}
