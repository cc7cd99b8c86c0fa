/*
 * Finds a shared observer of a given type through the engine's global plugin, keyed by the type's
 * simple name. If none is registered under that name, it registers a new one.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class BaseObserver : IEventObserver
{
    public static T GetSingleton<T>() where T : BaseObserver
    {
        T instance = null;
        if (instance == null)
        {
            // Returns null when there is no engine or no global plugin, so callers must be ready
            // for a null result.
            if (GameEngine.GetSingleton() != null)
            {
                var globalPlugin = GameEngine.GetSingleton().QueryPlugin<IGlobalPlugin>();
                if (globalPlugin != null)
                {
                    instance = globalPlugin.QueryObserver<T>(typeof(T).Name);
                    if (instance == null)
                    {
                        instance = BaseObserver.Registe<T>();
                    }
                }
            }
        }
        return instance;
    }
    public static T Registe<T>() where T : IEventObserver
    {
        IGlobalPlugin globalPlugin = GameEngine.GetSingleton().QueryPlugin<IGlobalPlugin>();
        // The key is only the simple type name, so same-named types in different namespaces map to
        // one key.
        return globalPlugin.RegisterObserver<T>(typeof(T).Name);
    }
}
