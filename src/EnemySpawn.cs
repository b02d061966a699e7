/*
 * Event payload that carries a single enemy reference to listeners.
 */
using UnityEngine;

public class EnemySpawn : IEventParameterBase
{
    public BaseEnemy enemy;
}
