/// <summary>
/// What NotificationCenter hands to each observer's handler.
/// </summary>
public class Notification
{
    public object data;

    public Notification(object data)
    {
        this.data = data;
    }
}
