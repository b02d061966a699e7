/*
 * Event payload with no fields; WaveProgressBar plays its avatar animation when it is raised.
 */
using UnityEngine;

public class OnShowUpReadyEnd : IEventParameterBase
{

}
