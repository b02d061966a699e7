/*
 * Event payload carrying a boss's maximum and current health to listeners.
 */
using UnityEngine;

public class OnBossHealthChange : IEventParameterBase
{
    public float maxHealth;
    public float currentHeath;
}
