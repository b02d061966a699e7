/*
 * An add-on for a bullet that applies knockBackForce to the hit target each time the bullet deals
 * damage, with the same subscription handling as the other bullet features.
 */
using UnityEngine;

[RequireComponent(typeof(BaseBullet))]
public class BulletFeatureKnockBack : MonoBehaviour
{
    BaseBullet baseBullet;
    bool IsActive = false;
    public float knockBackForce = 0.1f; 
    void Start()
    {
        baseBullet = gameObject.GetComponent<BaseBullet>();
        if (baseBullet == null)
        {
            return;
        }
        baseBullet.OnDoDamage += OnDoDamage;
        IsActive = true;
    }

    void OnDestroy()
    {
        if (IsActive == false)
        {
            return;
        }
        baseBullet.OnDoDamage -= OnDoDamage;
    }

    void OnDoDamage(RaycastHit2D hit)
    {
       
        // Runs on every damaging hit, with no roll.
        CommonHelper.Instance.DoKnockBackRaycastHit(hit, knockBackForce);
    }
}
