using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's registry of event observers, keyed by type name; each observer lives on its own
/// object kept across scenes.
/// </summary>
public class IGlobalPlugin : ScriptableObject
{
    private readonly Dictionary<string, IEventObserver> observers = new Dictionary<string, IEventObserver>();

    public IEventObserver QueryObserver(string name)
    {
        IEventObserver observer;
        if (observers.TryGetValue(name, out observer) && observer != null)
        {
            return observer;
        }
        return null;
    }

    public T QueryObserver<T>(string name) where T : IEventObserver
    {
        return QueryObserver(name) as T;
    }

    public T RegisterObserver<T>(string name) where T : IEventObserver
    {
        T observer = QueryObserver<T>(name);
        if (observer == null)
        {
            GameObject go = new GameObject(name);
            DontDestroyOnLoad(go);
            observer = go.AddComponent<T>();
            observers[name] = observer;
        }
        return observer;
    }
}
