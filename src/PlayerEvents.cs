/*
 * Event payloads for health and shield changes. PlayerBarrier treats a negative changeValue as
 * damage.
 */
using UnityEngine;

public class OnPlayerHealthChange : IEventParameterBase
{
    public float maxHealth;
    public float currentHealth;
    public float changeValue;
}

public class OnPlayerShieldChange : IEventParameterBase
{
    public float maxShield;
    public float currentShield;
    public float changeValue;
}
