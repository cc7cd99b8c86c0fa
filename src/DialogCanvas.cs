using UnityEngine;

/// <summary>
/// The canvas of modal dialogs, drawn by the dialog camera above the main UI.
/// </summary>
public class DialogCanvas : MonoBehaviour
{
    public Canvas canvas;

    private void Awake()
    {
        this.canvas = base.GetComponent<Canvas>();
    }

    public void AddWidget(IUIWidget widget)
    {
        widget.transform.SetParent(base.transform, false);
        // Runs after parenting so the newly added widget gets the layer too.
        GameUIUtil.SetTransformLayer(base.transform, ResourceDef.Layer_ENUM.DialogUI.ToString());
    }
}
