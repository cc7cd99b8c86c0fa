using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Name-based messages: PostNotification sends the message named after the notification, with a
/// Notification holding the data, to every live component registered for it, through SendMessage
/// (so an inactive object gets nothing).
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
            if (observer != null)
            {
                observer.SendMessage(aName, notification, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
