/*
 * Forwards each begin-drag, drag and end-drag event this object gets to another ScrollRect, so
 * drags inside a nested view also move it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NestedScrollRect : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public ScrollRect anotherScrollRect;
    public bool thisIsUpAndDown = true;  // 当前是否为管理父对象ScrollRect，第一层为垂直滚动

    void Awake()
    {
        if(anotherScrollRect == null)
        {
            // Index 1 skips the ScrollRect found first on this object; at least two must exist.
            anotherScrollRect = GetComponentsInParent<ScrollRect>()[1];
        }
    }


    #region 外联事件系统

    public void OnBeginDrag(PointerEventData eventData)
    {
        anotherScrollRect.OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        anotherScrollRect.OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        anotherScrollRect.OnEndDrag(eventData);
    }

    #endregion
}
