using UnityEngine;
using UnityEngine.UI;

// Token: 0x0200135E RID: 4958
public class AutoFitSize : MonoBehaviour
{
	// Token: 0x0600BDD5 RID: 48597 RVA: 0x00349818 File Offset: 0x00347A18
	private void Start()
	{
		this.rc = base.GetComponent<RectTransform>();
		this.le = base.GetComponent<LayoutElement>();
	}

	// Token: 0x0600BDD6 RID: 48598 RVA: 0x00349834 File Offset: 0x00347A34
	private void Update()
	{
		// Without a Target nothing happens. Sizes are recomputed only when the target's sizeDelta
		// changes, so edits to this rect last until then.
		bool flag = this.Target != null;
		if (flag)
		{
			bool flag2 = this.sizeTarget.x != this.Target.sizeDelta.x || this.sizeTarget.y != this.Target.sizeDelta.y;
			if (flag2)
			{
				this.sizeTarget = new Vector2(this.Target.sizeDelta.x, this.Target.sizeDelta.y);
				// Unconstrained keeps this rect's own size. Any other mode uses the target size
				// plus the extra, clamped. Example: target 200 wide, ExtraW 40, MaxWidth 220 gives
				// 220.
				float x = (this.HorizontalMode == ContentSizeFitter.FitMode.Unconstrained) ? this.rc.sizeDelta.x : Mathf.Clamp(this.sizeTarget.x + this.ExtraW, this.MinWidth, this.MaxWidth);
				float y = (this.VerticalMode == ContentSizeFitter.FitMode.Unconstrained) ? this.rc.sizeDelta.y : Mathf.Clamp(this.sizeTarget.y + this.ExtraH, this.MinHeight, this.MaxHeight);
				this.rc.sizeDelta = new Vector2(x, y);
				// The same size goes into the LayoutElement, so a parent layout group uses it too.
				bool flag3 = this.le;
				if (flag3)
				{
					this.le.preferredWidth = x;
					this.le.preferredHeight = y;
				}
			}
		}
	}

	// Token: 0x04AD6D
	public ContentSizeFitter.FitMode HorizontalMode = ContentSizeFitter.FitMode.PreferredSize;

	// Token: 0x04AD6E
	public ContentSizeFitter.FitMode VerticalMode = ContentSizeFitter.FitMode.PreferredSize;

	// Token: 0x04AD6F
	public float ExtraW;

	// Token: 0x04AD70
	public float ExtraH;

	// Token: 0x04AD71
	public float MaxWidth = 2.1474836E+09f;

	// Token: 0x04AD72
	public float MaxHeight = 2.1474836E+09f;

	// Token: 0x04AD73
	public float MinWidth;

	// Token: 0x04AD74
	public float MinHeight;

	// Token: 0x04AD75
	public RectTransform Target;

	// Token: 0x04AD76
	private LayoutElement le;

	// Token: 0x04AD77
	private RectTransform rc;

	// Token: 0x04AD78
	private Vector2 sizeTarget;
}
