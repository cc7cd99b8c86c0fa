/*
 * Makes this ScrollRect scroll in step with TargetView. Each frame it maps the target's vertical
 * position to a fraction and applies that fraction to this view's own range.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectMoveFollow : MonoBehaviour
{
	private void Awake()
	{
		this.SelfScrollView = base.GetComponent<ScrollRect>();
		this.SelfScrollView.movementType = ScrollRect.MovementType.Clamped;
	}

	public void Update()
	{
		if (this.TargetView != null)
		{
			float targetRange = this.TargetView.content.rect.height + this.TargetView.viewport.rect.height / 2f;
			float targetPos = this.TargetView.content.anchoredPosition.y + this.TargetView.viewport.rect.height / 2f;
			// The fraction is the content y plus half the viewport, divided by the content height
			// plus half the viewport. For example, content 1000 and viewport 400 with y 0 give
			// 200/1200 ≈ 0.17. This view then lerps from minus half its viewport up to its content
			// height plus half its viewport.
			this.moveDt = targetPos / targetRange;
			float selfRange = this.SelfScrollView.content.rect.height + this.SelfScrollView.viewport.rect.height / 2f;
			this.SelfScrollView.content.anchoredPosition = Vector2.up * Mathf.Lerp(-this.SelfScrollView.viewport.rect.height / 2f, selfRange, this.moveDt);
		}
	}

	public ScrollRect TargetView;

	private ScrollRect SelfScrollView;

	public float moveDt;
}
