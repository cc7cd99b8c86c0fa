/*
 * Contract for scroll-list items that react to their distance from the view centre.
 */
using UnityEngine;

public abstract class IUIScrollRectItem : IUIWidget
{
    public abstract void OnResizeItem(UIScrollRectCenter scrollView, float scaleFactor);
    public abstract void OnMoveToCenter(UIScrollRectCenter scrollView);
}
