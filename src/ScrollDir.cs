/// <summary>
/// Scroll axis; UIScrollRectCenter measures child widths for Horizontal, heights otherwise.
/// </summary>
public enum ScrollDir
{
    Horizontal,
    Vertical,
}
