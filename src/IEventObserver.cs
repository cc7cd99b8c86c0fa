using UnityEngine;

/// <summary>
/// Base of event listeners: subscribes callbacks to event ids with the GameEngine.
/// </summary>
public class IEventObserver : MonoBehaviour
{
    public void SubscribeEvent(int nID, EventCallback callback)
    {
        ScriptableSingleton<GameEngine>.GetSingleton().Subscribe(this, nID, callback);
    }

    /// <summary>
    /// Drops every callback of this observer for the id.
    /// </summary>
    public void RemoveEvent(int nID)
    {
        ScriptableSingleton<GameEngine>.GetSingleton().Unsubscribe(this, nID);
    }
}
