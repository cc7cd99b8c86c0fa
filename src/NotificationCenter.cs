using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Name-based messages: PostNotification calls the method named after the notification on every
/// live component registered for it, passing a Notification with the data.
/// </summary>
public class NotificationCenter
{
    private static NotificationCenter defaultCenter;

    private readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        if (defaultCenter == null)
        {
            defaultCenter = new NotificationCenter();
        }
        return defaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        List<Component> list;
        if (!observers.TryGetValue(name, out list))
        {
            list = new List<Component>();
            observers.Add(name, list);
        }
        if (!list.Contains(observer))
        {
            list.Add(observer);
        }
    }

    public void PostNotification(Component aSender, string aName, object aData)
    {
        List<Component> list;
        if (!observers.TryGetValue(aName, out list))
        {
            return;
        }
        list.RemoveAll(o => o == null);
        Notification notification = new Notification(aData);
        foreach (Component observer in list.ToArray())
        {
            MethodInfo method = FindHandler(observer.GetType(), aName);
            if (observer != null && method != null)
            {
                method.Invoke(observer, BindingFlags.DoNotWrapExceptions, null, new object[] { notification }, null);
            }
        }
    }

    private static MethodInfo FindHandler(Type type, string name)
    {
        // Private handlers of base classes count too, as with Unity's messages.
        for (; type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name == name && method.GetParameters().Length == 1)
                {
                    return method;
                }
            }
        }
        return null;
    }
}
