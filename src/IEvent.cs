/// <summary>
/// An event sent through GameEngine: its id and an optional payload.
/// </summary>
public class IEvent
{
    /// <summary>
    /// Send modes, as int ids for ActionEventArgs.SendEvent: Broad (0) keeps the payload's own id.
    /// </summary>
    public static class ESendType
    {
        public const int Broad = 0;
    }

    public int Id { get; private set; }

    public IEventArgs Args { get; set; }

    public IEvent(int eventId)
    {
        Id = eventId;
    }

    public IEvent(int eventId, IEventArgs args)
    {
        Id = eventId;
        Args = args;
    }
}
