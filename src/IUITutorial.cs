/*
 * Base for dialog tutorial widgets that detects a left click pressed and released inside a fixed
 * screen rectangle. AddClickCheck places the rectangle around a world point, and Update sets
 * isClickOnRect each frame before calling the subclass's CustomUpdate, which can read the flag.
 */
using System;
using UnityEngine;

public abstract class IUITutorial : IUIWidget
{
	public const string NotifyEventTutorialFinish = "NotifyTutorialFinish";

	public const int CHECK_RECT_WIDTH = 169;

	public const int CHECK_RECT_HEIGHT = 224;

	private Rect checkRect;

	public bool isClickOnRect;

	private bool mouseDownRect;

	private bool mouseUpRect;

	public override bool IsDialogPanel()
	{
		return true;
	}

	private void Start()
	{
		RemoveFullScreenBg(false);
	}

	private void Update()
	{
		this.isClickOnRect = false;
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
		{
			if (Input.GetMouseButtonDown(0))
			{
				if (this.checkRect.Contains(GameUtil.getMousePos()))
				{
					this.mouseDownRect = true;
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				if (this.checkRect.Contains(GameUtil.getMousePos()))
				{
					this.mouseUpRect = true;
				}
			}
			// The flag can only be true in a frame with a release, since both flags are cleared
			// right after.
			this.isClickOnRect = (this.mouseDownRect && this.mouseUpRect);
			// A release ends the click, so the next click is checked from its own press.
			if (Input.GetMouseButtonUp(0))
			{
				this.mouseDownRect = false;
				this.mouseUpRect = false;
			}
		}
		this.CustomUpdate();
	}

	public void AddClickCheck(Vector3 pos)
	{
		Vector3 screenPos = UISystem.GetSingleton().camera.WorldToScreenPoint(pos);
		// Integer halves centre the rectangle: 84 left, 112 below the point.
		this.checkRect = new Rect(screenPos.x - CHECK_RECT_WIDTH / 2, screenPos.y - CHECK_RECT_HEIGHT / 2, CHECK_RECT_WIDTH, CHECK_RECT_HEIGHT);
	}

	protected abstract void CustomUpdate();

	private void NotifyTutorialFinish()
	{
		this.CloseSelf();
	}
}
