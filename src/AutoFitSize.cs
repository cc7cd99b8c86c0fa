/*
 * Resizes this RectTransform to follow the Target RectTransform's sizeDelta. Each axis gets ExtraW
 * or ExtraH added and is clamped to its Min and Max values. The result is also copied into the
 * LayoutElement's preferred size when one is present. Update recomputes only when the target's
 * size differs from the cached sizeTarget, so a steady target costs one comparison per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoFitSize : MonoBehaviour
{
	private void Start()
	{
		this.rc = base.GetComponent<RectTransform>();
		this.le = base.GetComponent<LayoutElement>();
	}

	private void Update()
	{
		if (this.Target != null)
		{
			if (this.sizeTarget.x != this.Target.sizeDelta.x || this.sizeTarget.y != this.Target.sizeDelta.y)
			{
				this.sizeTarget = new Vector2(this.Target.sizeDelta.x, this.Target.sizeDelta.y);
				// An Unconstrained axis keeps its current size, and any other mode fits the
				// target. For example, target width 100, ExtraW 20, MinWidth 0 and MaxWidth 110
				// give Clamp(120, 0, 110) = 110.
				float x = (this.HorizontalMode == ContentSizeFitter.FitMode.Unconstrained) ? this.rc.sizeDelta.x : Mathf.Clamp(this.sizeTarget.x + this.ExtraW, this.MinWidth, this.MaxWidth);
				float y = (this.VerticalMode == ContentSizeFitter.FitMode.Unconstrained) ? this.rc.sizeDelta.y : Mathf.Clamp(this.sizeTarget.y + this.ExtraH, this.MinHeight, this.MaxHeight);
				this.rc.sizeDelta = new Vector2(x, y);
				if (this.le)
				{
					this.le.preferredWidth = x;
					this.le.preferredHeight = y;
				}
			}
		}
	}

	public ContentSizeFitter.FitMode HorizontalMode = ContentSizeFitter.FitMode.PreferredSize;

	public ContentSizeFitter.FitMode VerticalMode = ContentSizeFitter.FitMode.PreferredSize;

	public float ExtraW;

	public float ExtraH;

	public float MaxWidth = 2.1474836E+09f;

	public float MaxHeight = 2.1474836E+09f;

	public float MinWidth;

	public float MinHeight;

	public RectTransform Target;

	private LayoutElement le;

	private RectTransform rc;

	private Vector2 sizeTarget;
}
