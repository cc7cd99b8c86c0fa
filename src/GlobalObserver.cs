/*
 * Subscribes to system error events in Start; the handler does nothing else and returns true.
 */
using UnityEngine;

public class GlobalObserver : IEventObserver
{
    void Start()
    {
        this.SubscribeEvent((int)CmdEvent.EVENT.SYSTEM_ERROR, this.OnSystemError);
    }

    protected bool OnSystemError(IEvent evt)
    {
        return true;
    }
}
