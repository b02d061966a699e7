/*
 * Component with an empty Start method, so it adds no runtime behaviour.
 */
using UnityEngine;

public class LocalNotificationManager : MonoBehaviour
{
    void Start()
    {

    }
}
