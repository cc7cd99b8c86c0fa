using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click listener of a UI object: the pointer click on it calls onClick.
/// </summary>
public class IUIEventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void VoidDelegate(GameObject go, BaseEventData eventData);

    public VoidDelegate onClick;

    public static IUIEventTriggerListener Get(GameObject go)
    {
        IUIEventTriggerListener listener = go.GetComponent<IUIEventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<IUIEventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject, eventData);
        }
    }
}
