/// <summary>
/// Handler of an engine event; returns whether it handled it.
/// </summary>
public delegate bool EventCallback(IEvent evt);
