/*
 * Dispatch can be called from any thread because it only enqueues under a lock; Update drains the
 * queue on the main thread.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Runs work handed over from other threads (SDK callbacks) on the main thread, in the next frame
public class UnityThreadHelper : MonoBehaviour
{
    private static UnityThreadHelper dispatcher;
    public static UnityThreadHelper Dispatcher
    {
        get
        {
            // The first read must happen on the main thread, because creating a GameObject is a
            // Unity API call.
            if (dispatcher == null)
            {
                var go = new GameObject("UnityThreadHelper");
                DontDestroyOnLoad(go);
                dispatcher = go.AddComponent<UnityThreadHelper>();
            }
            return dispatcher;
        }
    }

    private readonly Queue<Action> actions = new Queue<Action>();

    public void Dispatch(Action action)
    {
        lock (actions)
        {
            actions.Enqueue(action);
        }
    }

    private void Update()
    {
        while (true)
        {
            Action action;
            // The lock covers only the dequeue, so actions run unlocked and may dispatch more, and
            // those run in the same Update. An action that throws ends this Update, and the rest
            // wait for the next frame.
            lock (actions)
            {
                if (actions.Count == 0)
                    return;
                action = actions.Dequeue();
            }
            action();
        }
    }
}
