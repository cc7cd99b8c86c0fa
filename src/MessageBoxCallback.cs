/// <summary>
/// Button callback of a message box, with the box's Args.
/// </summary>
public delegate bool MessageBoxCallback(bool bFlag, object args);
