/// <summary>
/// Message box styles; UISystem.Box shows YESNO only.
/// </summary>
public enum BoxStyle
{
    YESNO,
}
