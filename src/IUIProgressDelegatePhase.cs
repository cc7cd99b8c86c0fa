/// <summary>
/// One phase of a progress bar animation: the value (0..1) it moves to.
/// </summary>
public class IUIProgressDelegatePhase
{
    public float value;
}
