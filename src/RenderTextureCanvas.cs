/*
 * Unity component that caches its Canvas on Awake, parents added widgets under itself, then sets a
 * layer.
 */
using UnityEngine;

public class RenderTextureCanvas : MonoBehaviour
{
	public Canvas canvas;

	public void Awake()
	{
		this.canvas = base.GetComponent<Canvas>();
	}

	public void AddWidget(IUIWidget widget)
	{
		widget.transform.SetParent(base.transform);
		// Layer goes on this object's transform, not the widget's, named by the enum value's
		// string.
		GameUIUtil.SetTransformLayer(base.transform, ResourceDef.Layer_ENUM.UIRenderTexture.ToString());
	}
}
