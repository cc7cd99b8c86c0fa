/// <summary>
/// System command events, with ids below the action events (10000 on).
/// </summary>
public class CmdEvent
{
    public enum EVENT
    {
        SYSTEM_ERROR = 1,
    }

    public class ErrorEventArgs : IEventArgs
    {
    }
}
