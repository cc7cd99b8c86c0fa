using UnityEngine;
using UnityEngine.UI;

// Token: 0x0200138A RID: 5002
public class ScrollRectMoveFollow : MonoBehaviour
{
	// Token: 0x0600BEF4 RID: 48884 RVA: 0x0007F460 File Offset: 0x0007D660
	private void Awake()
	{
		this.SelfScrollView = base.GetComponent<ScrollRect>();
		this.SelfScrollView.movementType = ScrollRect.MovementType.Clamped;
	}

	// Token: 0x0600BEF5 RID: 48885 RVA: 0x0034EB44 File Offset: 0x0034CD44
	public void Update()
	{
		bool flag = this.TargetView == null;
		if (!flag)
		{
			// Both ratios are offset by half the viewport. Example: target content 1000 and
			// viewport 400 give 200/1200 ≈ 0.17 at the top and 1.0 at y = 1000.
			float num = this.TargetView.content.rect.height + this.TargetView.viewport.rect.height / 2f;
			float num2 = this.TargetView.content.anchoredPosition.y + this.TargetView.viewport.rect.height / 2f;
			this.moveDt = num2 / num;
			float num3 = this.SelfScrollView.content.rect.height + this.SelfScrollView.viewport.rect.height / 2f;
			// Own position is lerped from minus half its viewport to its content height plus half
			// its viewport.
			this.SelfScrollView.content.anchoredPosition = Vector2.up * Mathf.Lerp(-this.SelfScrollView.viewport.rect.height / 2f, num3, this.moveDt);
		}
	}

	// Token: 0x04AE71 RID: 44657
	public ScrollRect TargetView;

	// Token: 0x04AE72 RID: 44658
	private ScrollRect SelfScrollView;

	// Token: 0x04AE73 RID: 44659
	public float moveDt;
}
