/*
 * A scroll list item that plays a Spine intro animation when the scroll view reports a scale
 * factor under 0.25. When the intro completes, AnimComplete switches to a looping animation. While
 * not showing, Update pins track 0 to its first frame and keeps items flagged IsHideInInitState
 * hidden. isShowAnim is the state shared by these three paths.
 */
using Spine;
using Spine.Unity;

public class UISelectSceneItemSpinAnim : IUIScrollRectItem
{
	private void Awake()
	{
		this.spinAnim = base.GetComponent<SkeletonGraphic>();
		// Names come from the skeleton data: the first animation becomes the intro and the second
		// the loop. With only one animation the loop name is empty; with none, the field initial
		// values stay.
		ExposedList<Spine.Animation> animations = this.spinAnim.SkeletonData.Animations;
		if (animations.Items.Length > 0)
		{
			this.COMMIN_ANIM = animations.Items[0].Name;
			if (animations.Items.Length > 1)
			{
				this.LOOP_ANIM = animations.Items[1].Name;
			}
			else
			{
				this.LOOP_ANIM = string.Empty;
			}
		}
		if (this.IsHideInInitState)
		{
			this.AddCanvasGroup();
		}
	}

	public void Update()
	{
		if (this.spinAnim && !this.isShowAnim)
		{
			// While not showing, track 0's time is reset to 0 every frame, so the intro stays on
			// its first frame.
			if (this.spinAnim.AnimationState.GetCurrent(0) != null)
			{
				this.spinAnim.AnimationState.GetCurrent(0).TrackTime = 0f;
			}
			if (this.IsHideInInitState)
			{
				if (this.isVisible)
				{
					this.isVisible = false;
					this.SetVisible(false);
				}
			}
		}
	}

	public override void OnResizeItem(UIScrollRectCenter scrollView, float scaleFactor)
	{
		this.isDrag = scrollView.isDraging;
		// Only changes in scale are handled. Dropping below 0.25 starts the intro once; rising to
		// 0.25 or more resets the intro to its first frame and detaches the completion handler.
		if (this.scaleFactor != scaleFactor)
		{
			this.scaleFactor = scaleFactor;
			if (scaleFactor < 0.25f)
			{
				if (!this.isShowAnim)
				{
					this.isShowAnim = true;
					Spine.AnimationState animationState = this.spinAnim.AnimationState;
					this.isVisible = true;
					this.SetVisible(true);
					animationState.ClearTracks();
					animationState.SetAnimation(0, this.COMMIN_ANIM, false);
					this.spinAnim.AnimationState.GetCurrent(0).TrackTime = 0f;
					// Removing before adding keeps a single AnimComplete subscription even if this
					// branch runs again on the same AnimationState.
					animationState.Complete -= this.AnimComplete;
					animationState.Complete += this.AnimComplete;
				}
			}
			else
			{
				if (this.isShowAnim)
				{
					this.isShowAnim = false;
					Spine.AnimationState animationState = this.spinAnim.AnimationState;
					animationState.ClearTracks();
					animationState.SetAnimation(0, this.COMMIN_ANIM, false);
					animationState.Complete -= this.AnimComplete;
					this.spinAnim.AnimationState.GetCurrent(0).TrackTime = 0f;
				}
			}
		}
	}

	private void AnimComplete(TrackEntry trackEntry)
	{
		if (this.spinAnim)
		{
			Spine.AnimationState animationState = this.spinAnim.AnimationState;
			if (animationState != null)
			{
				// With no loop name, track 0 fades to empty over 0.1 s instead of looping.
				this.spinAnim.startingAnimation = this.LOOP_ANIM;
				if (string.IsNullOrEmpty(this.LOOP_ANIM))
				{
					animationState.SetEmptyAnimation(0, 0.1f);
				}
				else
				{
					animationState.SetAnimation(0, this.LOOP_ANIM, true);
				}
			}
		}
	}

	public override void OnMoveToCenter(UIScrollRectCenter scrollView)
	{
	}

	public SkeletonGraphic spinAnim;

	public bool IsHideInInitState = false;

	private bool isVisible = false;

	private float scaleFactor;

	private bool isDrag;

	private bool isShowAnim;

	private string COMMIN_ANIM = "feiru 1";

	private string LOOP_ANIM = "feiru xunhuan";
}
