/// <summary>
/// Base of event payloads; true when present, as handlers test `if (arg)`.
/// </summary>
public class IEventArgs
{
    public static implicit operator bool(IEventArgs args)
    {
        return !ReferenceEquals(args, null);
    }
}
