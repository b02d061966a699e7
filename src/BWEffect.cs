using UnityEngine;

/// <summary>
/// Black-and-white image effect of the main camera; the revive rewind turns it on for its
/// duration, and the renderer draws the camera's picture without colour while it is enabled.
/// </summary>
[RequireComponent(typeof(Camera))]
public class BWEffect : MonoBehaviour
{
}
