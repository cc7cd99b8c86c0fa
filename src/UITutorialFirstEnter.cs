/*
 * Runs the three-page first-play tutorial as a dialog. Awake initialises each page's
 * PreviewManager, hides the pages and detaches each hint model to the scene root. Once the
 * widget's animation finishes, it shows page 0 and binds the Next button, which advances curPage
 * and closes after the last page. Closing destroys the detached hint models, closes any long-press
 * or quick-press hint widget, and records the first-hint guide as passed. A GameOver notification
 * restarts the current page's animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class UITutorialFirstEnter : IUIWidget
{
	private enum TAG_PAGE
	{
		TutorialPage1 = 0,
		TutorialPage2 = 1,
		TutorialPage3 = 2
	}

	private enum TAG_HINT_MODEL
	{
		TutorialHintModel1 = 0,
		TutorialHintModel2 = 1,
		TutorialHintModel3 = 2
	}

	private enum TAG_LIST
	{
		NextBtn = 0,
		HintText = 1,
		HintUI = 2
	}

	/// <summary>
	/// Indexed by curPage, so it needs one entry per TAG_PAGE value.
	/// </summary>
	private string[] HintTexts = new string[3] { "LB_CLICKSCREEN", "LB_QUICKPRESS", "LB_PRESSUP" };

	private int curPage;

	private List<Transform> hintModels = new List<Transform>();

	public override bool IsDialogPanel()
	{
		return true;
	}

	private void Awake()
	{
		Install(typeof(TAG_LIST));
		Install(typeof(TAG_PAGE));
		Install(typeof(TAG_HINT_MODEL));
		// TAG_PAGE and TAG_HINT_MODEL share the values 0 to 2, so one index addresses both a page
		// and its hint model.
		foreach (int page in Enum.GetValues(typeof(TAG_PAGE)))
		{
			PreviewManager preview = GetChildComponent<PreviewManager>(((TAG_PAGE)page).ToString());
			preview.Init();
			Show(((TAG_PAGE)page).ToString(), bVisible: false);
			Transform hintModel = GetChildComponent<Transform>(((TAG_HINT_MODEL)page).ToString());
			// Detached models no longer follow the widget, so DestroyHintModels removes them by
			// hand on close and on destroy.
			hintModel.SetParent(null);
			hintModel.localScale = Vector3.one;
			hintModels.Add(hintModel);
			// Overwritten on each pass; ShowPage later sets the text for the current page.
			SetText(TAG_LIST.HintText.ToString(), HintTexts[page]);
		}
		AnimateEvent animEvent = GetComponent<AnimateEvent>();
		if (animEvent)
		{
			animEvent.onAnimateFinish = delegate
			{
				ShowPage();
				AddButtonOnClick(TAG_LIST.NextBtn.ToString(), delegate
				{
					curPage++;
					// Pages are numbered 0 to 2, so reaching 3 ends the tutorial.
					if (curPage == 3)
					{
						CloseSelf();
					}
					else
					{
						ShowPage();
					}
				});
			};
		}
		NotificationCenter.DefaultCenter().AddObserver(this, "GameOver");
	}

	internal void GameOver(Notification notify)
	{
		Animator pageAnim = GetChildComponent<Animator>(((TAG_PAGE)curPage).ToString());
		if (pageAnim)
		{
			pageAnim.gameObject.SetActive(value: false);
			// Switching the page off and on again restarts its animation.
			pageAnim.gameObject.SetActive(value: true);
		}
	}

	public override void CloseSelf()
	{
		DestroyHintModels();
		CloseHintUI();
		base.CloseSelf();
		BaseObserver.GetSingleton<GameUser>().SetPassedGuideId(GuideManager.GUIDE_FIRST_HINT);
	}

	private void CloseHintUI()
	{
		UI_ActionLongPress longPress = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UI_ActionLongPress>();
		UI_ActionQuickPress quickPress = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UI_ActionQuickPress>();
		if (longPress)
		{
			longPress.CloseSelf();
		}
		if (quickPress)
		{
			quickPress.CloseSelf();
		}
	}

	private void ShowPage()
	{
		foreach (int page in Enum.GetValues(typeof(TAG_PAGE)))
		{
			Show(((TAG_PAGE)page).ToString(), page == curPage);
			Show(((TAG_HINT_MODEL)page).ToString(), page == curPage);
			PreviewManager preview = GetChildComponent<PreviewManager>(((TAG_PAGE)page).ToString());
			preview.enabled = page == curPage;
		}
		CloseHintUI();
		SetText(TAG_LIST.HintText.ToString(), HintTexts[curPage]);
		// Pages 0 and 1 show the next-page label, and page 2 shows the close label.
		if (curPage < 2)
		{
			SetText(TAG_LIST.NextBtn.ToString(), "LB_NEXT_PAGE");
		}
		else
		{
			SetText(TAG_LIST.NextBtn.ToString(), "LB_CLOSE");
		}
	}

	public void AddActionUI(IUIWidget widget)
	{
		// Action hint widgets are placed under HintUI at unit scale, and CloseHintUI closes them
		// on each page change.
		widget.transform.SetParent(GetChildComponent<Transform>(TAG_LIST.HintUI.ToString()));
		widget.transform.localScale = Vector3.one;
	}

	private void DestroyHintModels()
	{
		hintModels.ForEach(delegate(Transform h)
		{
			// Unity's overloaded null check also catches models that have already been destroyed.
			if (h != null && h.gameObject != null)
			{
				UnityEngine.Object.Destroy(h.gameObject);
			}
		});
		// Clearing the list makes the second call, from CloseSelf followed by OnDestroy, do
		// nothing.
		hintModels.Clear();
	}

	private void OnDestroy()
	{
		DestroyHintModels();
	}
}
