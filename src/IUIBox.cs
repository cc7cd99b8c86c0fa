/// <summary>
/// Base of modal message boxes: Enter and Exit are the left and right button callbacks.
/// </summary>
public class IUIBox : IUIWidget
{
    public object Args;

    public MessageBoxCallback Enter;

    public MessageBoxCallback Exit;

    public virtual void SetText(string text)
    {
    }
}
