/*
 * Routes events to observers. Subscribe appends a callback to the list for an event id, creating
 * the list on first use, and SendEvent calls that list's callbacks in order. Plugins are a plain
 * list of ScriptableObjects, and RegisterPlugin reuses any instance QueryPlugin finds. A destroyed
 * observer's entries are pruned only when an event with that id is sent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The event engine: holds the plugins and delivers each sent event to the observers subscribed to
/// its id, in the order they subscribed.
/// </summary>
public class GameEngine : ScriptableSingleton<GameEngine>
{
    private class Subscription
    {
        public IEventObserver Observer;
        public EventCallback Callback;
    }

    private readonly List<ScriptableObject> plugins = new List<ScriptableObject>();

    private readonly Dictionary<int, List<Subscription>> subscriptions = new Dictionary<int, List<Subscription>>();

    public T RegisterPlugin<T>() where T : ScriptableObject
    {
        T plugin = QueryPlugin<T>();
        if (plugin == null)
        {
            plugin = CreateInstance<T>();
            plugins.Add(plugin);
        }
        return plugin;
    }

    public T QueryPlugin<T>() where T : ScriptableObject
    {
        foreach (ScriptableObject plugin in plugins)
        {
            // Unity's null check skips a destroyed plugin, even though it stays in the list.
            if (plugin is T && plugin != null)
            {
                return plugin as T;
            }
        }
        return null;
    }

    public void Subscribe(IEventObserver observer, int nID, EventCallback callback)
    {
        List<Subscription> list;
        if (!subscriptions.TryGetValue(nID, out list))
        {
            list = new List<Subscription>();
            subscriptions.Add(nID, list);
        }
        // There is no duplicate check, so subscribing the same observer and callback twice makes
        // it run twice for each event.
        list.Add(new Subscription { Observer = observer, Callback = callback });
    }

    public void Unsubscribe(IEventObserver observer, int nID)
    {
        List<Subscription> list;
        if (subscriptions.TryGetValue(nID, out list))
        {
            // Removes every callback this observer has for the id, not just one.
            list.RemoveAll(s => s.Observer == observer);
        }
    }

    public void SendEvent(IEvent evt)
    {
        List<Subscription> list;
        if (evt == null || !subscriptions.TryGetValue(evt.Id, out list))
        {
            return;
        }
        // Destroyed observers are dropped; a handler may subscribe or remove while this runs.
        list.RemoveAll(s => s.Observer == null);
        // Iterating a copy lets a callback change the list safely. A callback added during
        // dispatch first runs on the next send, and one removed during dispatch still runs now
        // unless its observer was destroyed. Callback results are ignored.
        foreach (Subscription s in list.ToArray())
        {
            if (s.Observer != null)
            {
                s.Callback(evt);
            }
        }
    }
}
