/*
 * Builds the settings panel from the TAG_LIST entries. Each tag names four children by suffix
 * (Group, Btn, BtnLabel and Title), and Awake installs them all at once. RefreshSetting walks
 * every tag through InitSettingItem, which hides a row when its config disables it for the current
 * platform or build. Otherwise it sets the row's label and rebinds its button. Each click runs the
 * tag's action, if any, and then refreshes every row so the labels show the new state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using hawk;

public class UISetting : IUIWidget
{
	private enum TAG_LIST
	{
		Quality = 0,
		GameHelper = 1,
		Language = 2,
		Achievement = 3,
		Login = 4,
		Follow = 5,
		Team = 6,
		About = 7,
		AI = 8,
		RemoveData = 9
	}

	private const string GROUP_AFFIX = "Group";

	private const string BTN_AFFIX = "Btn";

	private const string BTN_LB_AFFIX = "BtnLabel";

	private const string TITLE_AFFIX = "Title";

	private UserSettingInfo setting;

	public GameObject gameHelper;

	private void Awake()
	{
		Anim = GetComponent<Animator>();
		setting = BaseObserver.GetSingleton<GameUser>().GetGameSetting();
		List<string> childNames = new List<string>();
		// For example, Quality yields QualityGroup, QualityBtn, QualityBtnLabel and QualityTitle.
		foreach (string tagName in Enum.GetNames(typeof(TAG_LIST)))
		{
			childNames.Add(tagName + GROUP_AFFIX);
			childNames.Add(tagName + BTN_AFFIX);
			childNames.Add(tagName + BTN_LB_AFFIX);
			childNames.Add(tagName + TITLE_AFFIX);
		}
		Install(childNames.ToArray());
		RefreshSetting();
		gameHelper = Child[TAG_LIST.GameHelper.ToString() + GROUP_AFFIX];
		AnimateEvent animEvent = GetComponent<AnimateEvent>();
		animEvent.onAnimateFinish = delegate
		{
		};
	}

	private void RefreshSetting()
	{
		foreach (TAG_LIST tag in Enum.GetValues(typeof(TAG_LIST)))
		{
			InitSettingItem(tag);
		}
	}

	private void InitSettingItem(TAG_LIST tag)
	{
		string groupName = tag + GROUP_AFFIX;
		string btnName = tag + BTN_AFFIX;
		string labelName = tag + BTN_LB_AFFIX;
		string label = string.Empty;
		Action action = null;
		GameConfigSetting config = MonoBehaviourSingleton<GameConfig>.GetSingleton().getSetting(tag.ToString());
		bool isEnabled = true;
		if (Application.platform == RuntimePlatform.Android)
		{
			isEnabled = config.enableAndroid;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			isEnabled = config.enableIos;
		}
		// onlyDebug overrides the platform flags: such a row shows only in debug builds, whatever
		// enableAndroid or enableIos say.
		if (config.onlyDebug)
		{
			isEnabled = GameUtil.isDebugBuild();
		}
		if (!isEnabled)
		{
			Show(groupName, bVisible: false);
			return;
		}
		switch (tag)
		{
		case TAG_LIST.Quality:
			// The stored quality number is shown as the name of the matching TAG_QUALITY value.
			label = ((ResourceDef.TAG_QUALITY)setting.quality).ToString();
			action = BaseObserver.GetSingleton<GameUser>().ChangeQuality;
			break;
		case TAG_LIST.GameHelper:
			label = ((!setting.enableActionHint) ? "LB_CLOSE" : "LB_OPEN");
			action = BaseObserver.GetSingleton<GameUser>().ToggleActionHint;
			break;
		case TAG_LIST.Language:
			action = delegate
			{
				MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<UISelectLanguage>("UI/UI_Language");
			};
			break;
		// These tags get no action or label, so their buttons only refresh the panel.
		case TAG_LIST.Achievement:
			break;
		case TAG_LIST.Login:
			break;
		case TAG_LIST.Follow:
			break;
		case TAG_LIST.Team:
			break;
		case TAG_LIST.About:
			break;
		case TAG_LIST.AI:
			label = ((!MonoBehaviourSingleton<hawk.Debugger>.GetSingleton().DebugOpenAI) ? "LB_CLOSE" : "LB_OPEN");
			action = delegate
			{
				MonoBehaviourSingleton<hawk.Debugger>.GetSingleton().ToggleOpenAI();
			};
			break;
		case TAG_LIST.RemoveData:
			action = delegate
			{
				MonoBehaviourSingleton<hawk.Debugger>.GetSingleton().DeleteUserData();
			};
			break;
		}
		// An empty label leaves whatever text the prefab already shows.
		if (!string.IsNullOrEmpty(label))
		{
			SetText(labelName, label);
		}
		// Every click calls RefreshSetting, which binds the buttons again, so removing the old
		// handler first keeps one handler per button.
		RemoveButtonOnClick(btnName);
		AddButtonOnClick(btnName, delegate
		{
			if (action != null)
			{
				action();
			}
			RefreshSetting();
		});
	}
}
