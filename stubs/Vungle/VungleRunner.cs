// Stand-in for the Vungle SDK: hidden runner that holds this run's placements and delivers SDK
// events on the next frame (not the real SDK).
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class VungleRunner : MonoBehaviour
{
    static VungleRunner current;

    internal HashSet<string> placements;
    readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

    internal static VungleRunner Current
    {
        get { return current; }
    }

    internal static VungleRunner Get()
    {
        if (current == null)
        {
            GameObject go = new GameObject("[Vungle]");
            DontDestroyOnLoad(go);
            current = go.AddComponent<VungleRunner>();
        }
        return current;
    }

    internal void NextFrame(Action action)
    {
        queue.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
    }

    void Update()
    {
        int count = queue.FindIndex(p => p.Key >= Time.frameCount);
        List<KeyValuePair<int, Action>> now = queue.GetRange(0, count < 0 ? queue.Count : count);
        queue.RemoveRange(0, now.Count);
        foreach (KeyValuePair<int, Action> entry in now)
        {
            entry.Value();
        }
    }
}
