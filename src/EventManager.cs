/*
 * Dispatches events by their parameter type: each listener is an Action<T> kept in a list under
 * typeof(T), and TriggerEvent<T> calls that list in the order the listeners were added. The single
 * instance is created on first use and is a plain object, not a scene object, so its lists persist
 * across scenes. Listeners are removed one at a time, all at once by owner, or automatically once
 * their Unity object is destroyed.
 */
using System;
using System.Collections.Generic;

public class EventManager
{
    private static EventManager instance;
    public static EventManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EventManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// The key is the exact compile-time T at both registration and trigger, so a listener for one
    /// event type never receives another type.
    /// </summary>
    private readonly Dictionary<Type, List<Delegate>> listeners = new Dictionary<Type, List<Delegate>>();

    public void AddListener<T>(Action<T> handler) where T : IEventParameterBase
    {
        List<Delegate> handlers;
        if (!listeners.TryGetValue(typeof(T), out handlers))
        {
            handlers = new List<Delegate>();
            listeners[typeof(T)] = handlers;
        }
        // Duplicates are kept, so adding the same handler twice calls it twice per trigger.
        handlers.Add(handler);
    }

    public void RemoveListener<T>(Action<T> handler) where T : IEventParameterBase
    {
        List<Delegate> handlers;
        if (listeners.TryGetValue(typeof(T), out handlers))
        {
            // List.Remove drops only the first matching entry, and a handler that was never added
            // is ignored.
            handlers.Remove(handler);
        }
    }

    // Removes every listener the owner added.
    public void RemoveListeners(object owner)
    {
        foreach (var handlers in listeners.Values)
            handlers.RemoveAll(handler => handler.Target == owner);
    }

    public void TriggerEvent<T>(T evt) where T : IEventParameterBase
    {
        List<Delegate> handlers;
        if (!listeners.TryGetValue(typeof(T), out handlers))
            return;

        // Listeners may add or remove listeners while being called: walk a copy, skip the removed ones.
        foreach (var handler in handlers.ToArray())
        {
            if (!handlers.Contains(handler))
                continue;

            // The manager outlives scenes: a listener whose object was destroyed without removing itself is dropped.
            var owner = handler.Target as UnityEngine.Object;
            if (handler.Target is UnityEngine.Object && owner == null)
            {
                handlers.Remove(handler);
                continue;
            }

            ((Action<T>)handler)(evt);
        }
    }
}
