/*
 * Applies the flame thrower's damage to whatever its particles hit, but only while that bullet is
 * active.
 */
using UnityEngine;

public class ParticleFlameCollision : MonoBehaviour
{
    public BulletFlameThrower bulletFlameThrower;
    
    public void OnParticleCollision(GameObject other)
    {
        if (!bulletFlameThrower.IsActive)
            return;        
        other.GetComponent<IDamagable>().TakeDamage(bulletFlameThrower.damage);
    }
}
