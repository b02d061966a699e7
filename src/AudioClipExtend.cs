using System;
using UnityEngine;

// A clip with the volume it is played at
[Serializable]
public class AudioClipExtend
{
    public AudioClip clip;
    [Range(0f, 1f)]
    public float volumeScale = 1f;
}
