using UnityEngine;

/// <summary>
/// Settings of a twinkling light: its scale, colour, seconds per fade and fade-out time.
/// </summary>
[System.Serializable]
public class LightTwinkleInformation
{
    public float size = 1f;
    public Color color = Color.white;
    public float twinkRate = 0.5f;
    public float fadeOutDuration = 0.5f;
}
