using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using hawk;

/// <summary>
/// Settings page; each TAG_LIST entry maps to children named with the Group, Btn, BtnLabel and
/// Title suffixes.
/// </summary>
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
		List<string> list = new List<string>();
		string[] names = Enum.GetNames(typeof(TAG_LIST));
		foreach (string text in names)
		{
			// Every tag must have all four children in the prefab because they are installed by
			// name.
			list.Add(text + "Group");
			list.Add(text + "Btn");
			list.Add(text + "BtnLabel");
			list.Add(text + "Title");
		}
		Install(list.ToArray());
		RefreshSetting();
		gameHelper = Child[TAG_LIST.GameHelper.ToString() + "Group"];
		AnimateEvent component = GetComponent<AnimateEvent>();
		component.onAnimateFinish = delegate
		{
		};
	}

	private void RefreshSetting()
	{
		Array values = Enum.GetValues(typeof(TAG_LIST));
		IEnumerator enumerator = values.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				TAG_LIST tag = (TAG_LIST)enumerator.Current;
				InitSettingItem(tag);
			}
		}
		finally
		{
			IDisposable disposable;
			if ((disposable = enumerator as IDisposable) != null)
			{
				disposable.Dispose();
			}
		}
	}

	/// <summary>
	/// Hides the whole group when the config disables it for this platform; an onlyDebug entry
	/// overrides the platform flags.
	/// </summary>
	private void InitSettingItem(TAG_LIST tag)
	{
		string tag2 = tag + "Group";
		string text = tag + "Btn";
		string key = tag + "BtnLabel";
		string text2 = string.Empty;
		Action action = null;
		// Every TAG_LIST name needs a config entry, since config is dereferenced without a null
		// check.
		GameConfigSetting config = MonoBehaviourSingleton<GameConfig>.GetSingleton().getSetting(tag.ToString());
		bool flag = true;
		if (Application.platform == RuntimePlatform.Android)
		{
			flag = config.enableAndroid;
		}
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			flag = config.enableIos;
		}
		if (config.onlyDebug)
		{
			flag = GameUtil.isDebugBuild();
		}
		if (!flag)
		{
			Show(tag2, bVisible: false);
			return;
		}
		switch (tag)
		{
		case TAG_LIST.Quality:
			text2 = ((ResourceDef.TAG_QUALITY)setting.quality).ToString();
			action = BaseObserver.GetSingleton<GameUser>().ChangeQuality;
			break;
		case TAG_LIST.GameHelper:
			text2 = ((!setting.enableActionHint) ? "LB_CLOSE" : "LB_OPEN");
			action = BaseObserver.GetSingleton<GameUser>().ToggleActionHint;
			break;
		case TAG_LIST.Language:
			action = delegate
			{
				MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<UISelectLanguage>("UI/UI_Language");
			};
			break;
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
			text2 = ((!MonoBehaviourSingleton<hawk.Debugger>.GetSingleton().DebugOpenAI) ? "LB_CLOSE" : "LB_OPEN");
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
		if (!string.IsNullOrEmpty(text2))
		{
			SetText(key, text2);
		}
		// The old listener is removed first because RefreshSetting runs again after every click
		// and would otherwise stack handlers.
		RemoveButtonOnClick(text);
		AddButtonOnClick(text, delegate
		{
			if (action != null)
			{
				action();
			}
			// Labels are rebuilt after each action so toggled values show at once.
			RefreshSetting();
		});
	}
}
