/*
 * Turns game events into UI actions: opening the shop, reward dialogs, end-of-level screens,
 * action hints and the main and game-scene screens, plus analytics sends and a currency grant.
 * Awake subscribes one handler per event id, and each handler casts evt.Args to its own argument
 * type and skips the work when the cast fails. The one piece of shared state is the game-over
 * widget. It is saved by the game-finish handler's load callback and read later by the pause
 * handler, so pausing has no effect until a game-over screen has loaded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.Purchasing;

public class UIObserver : IEventObserver {

	/// <summary>
	/// Null until a UI_GameOver load completes in OnGameFinish. It is only assigned there, never
	/// cleared here.
	/// </summary>
	UIGameOver uiGameOver;

	private void Awake()
	{
		// Each handler is bound to the EventId cast to int, so events are dispatched by that
		// numeric id.
		SubscribeEvent((int)EventId.SceneLoadFinish,SceneLoadFinish);
		SubscribeEvent((int)EventId.PlayerAction,OnPlayerAction);
		SubscribeEvent((int)EventId.GameFinish,OnGameFinish);
		SubscribeEvent((int)EventId.ShowReward,OnShowReward);
		SubscribeEvent((int)EventId.GetMoreCurrency,OnGetMoreCurrency);
		SubscribeEvent((int)EventId.GameStart,OnGameStart);
		SubscribeEvent((int)EventId.OpenUI,OnOpenUI);
		SubscribeEvent((int)EventId.OpenPayList,OnOpenPayList);
		SubscribeEvent((int)EventId.PauseAnimator,OnPauseAnimator);
	}

	bool OnPauseAnimator(IEvent evt)
	{
		PauseAnimatorArg arg = evt.Args as PauseAnimatorArg;
		if(arg)
		{
			// Both the widget and its Animator are checked, since a pause event can arrive before
			// any game-over screen exists. Speed 0 freezes the animation and 1 resumes it at
			// normal rate.
			if(uiGameOver && uiGameOver.Anim)
			if(arg.isPause)
				uiGameOver.Anim.speed = 0;
			else
				uiGameOver.Anim.speed = 1;
		}
		return false;
	}

	bool OnOpenPayList(IEvent evt)
	{
		OpenPayListArg arg = evt.Args as OpenPayListArg;
		if(arg)
		{
			OpenPayList(arg.shoptype);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The trigger names sent to the Animator come from ToString on these members, so they must
	/// match the Animator's trigger parameters exactly.
	/// </summary>
	private enum OpenAnimParam
	{
		openLeft,
		openRight
	}

	/// <summary>
	/// Loads the UI_Paying widget asynchronously, so the shop setup runs later in the callback. The
	/// shop type picks a matching close/open direction pair: PayType.VITALITY slides from the left
	/// and 5 from the right. Other values load the widget but neither initialise it nor play an
	/// animation.
	/// </summary>
	public void OpenPayList(int shopType)
	{
		
		MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<UIPaying>("UI/Shop/UI_Paying",string.Empty,delegate(UIPaying ui) {

			switch (shopType) {
			case PayType.VITALITY:
				if (ui) {
					ui.InitShoppingList (shopType, UIPaying.CLOSEANIM_PARAM.closeLeft);
				}
				if (ui && ui.Anim)
					ui.Anim.SetTrigger (OpenAnimParam.openLeft.ToString ());
				break;
			case 5:
				if (ui) {
					ui.InitShoppingList (shopType, UIPaying.CLOSEANIM_PARAM.closeRight);
				}
				if (ui && ui.Anim)
					ui.Anim.SetTrigger (OpenAnimParam.openRight.ToString ());
				break;	
			default:
				break;
			}
		});
	}

	bool OnOpenUI(IEvent evt)
	{
		OpenUIArg arg = evt.Args as OpenUIArg;
		if(arg!=null)
		{
			if(!string.IsNullOrEmpty(arg.path))
			{
				// Any widget path is accepted and loaded as the base IUIWidget type with no
				// callback; an empty path is ignored.
				MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<IUIWidget>(arg.path);
			}
		}
		return true;
	}

	bool OnGameStart(IEvent evt)
	{
		if(GameManager.Instance)
		{
			GameManager.Instance.UIInit();
		}
		return true;
	}

	bool OnGetMoreCurrency(IEvent evt)
	{
		GetMoreCurrencyArg arg = evt.Args as GetMoreCurrencyArg;
		if(arg!=null)
		{
			if(arg.typeId==GameConfig.getConfig().constants.TYPE_VITALITY)
			{
				// The vitality type goes through RecoveryVitality rather than AddCurrency. Every
				// other type id gets 1000 added directly.
				BaseObserver.GetSingleton<GameUser>().UserInfo.RecoveryVitality(1000, true);
			}
			else
			{
				AnalyticsObserver.SendRewardInfo(GameConfig.getConfig().constants.TYPE_NOTE,1000,"Debug Add Note");
				BaseObserver.GetSingleton<GameUser>().UserInfo.AddCurrency(arg.typeId,1000);
			}
		}
		return true;
	}

	bool OnShowReward(IEvent evt)
	{
		ShowRewardsArg arg = evt.Args as ShowRewardsArg;
		if(arg!=null)
		{
			string str = string.Empty;
			// Joins one "name+value" line per reward with newlines, e.g. two rewards give
			// "A+5\nB+3". An empty list shows a dialog with an empty message.
			foreach(var item in arg.rewards)
			{
				if(!string.IsNullOrEmpty(str))
				{
					str+= "\n";
				}
				str +=(string.Format("{0}+{1}",GameUtil.getCurrencyName(item.typeId),item.value));
			}
			GameUIUtil.showDialog(str,"LB_YES");
		}
		return true;
	}

	bool OnGameFinish(IEvent evt)
	{
		GameFinishArg arg = evt.Args as GameFinishArg;
		if(arg!=null)
		{
			if(arg.isFinish)
			{
				//Analytics
				int totalCurrency =0;
				// Sums every collected currency value for the level-reward analytics, e.g. values
				// 10 and 25 send 35.
				for(int i=0;i < arg.CurrencyGetList.Count() ;i++)
				{
					totalCurrency += arg.CurrencyGetList[i].value;
				}
				AnalyticsObserver.SendLevelInfo(true,arg.info.sceneName,string.Empty);
				AnalyticsObserver.SendRewardInfo(GameConfig.getConfig().constants.TYPE_NOTE,totalCurrency,string.Format("In Level :{0} Got",arg.info.sceneName));

				MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<UIGameFinish>("UI/UI_GameFinish",string.Empty,delegate(UIGameFinish ui) {
					if(ui)
					{
						ui.Init(arg);
					}
				});
			}
			else
			{
				//Analytics
				AnalyticsObserver.SendLevelInfo(false,arg.info.sceneName,string.Format("GameOver:{0}%",arg.process));

				MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<UIGameOver>("UI/UI_GameOver",string.Empty,delegate(UIGameOver ui) {
					if(ui)
					{
						uiGameOver = ui;
						ui.SetInfo(arg);
					}
				});
			}
		}
		return false;
	}
	bool OnPlayerAction(IEvent evt)
	{
		// With action hints turned off in the game settings, the event is dropped before its
		// argument is read.
		if(!BaseObserver.GetSingleton<GameUser>().GetGameSetting().enableActionHint)
		{
			return true;
		}
		PlayerActionArg arg = evt.Args as PlayerActionArg;
		if(arg!=null)
		{
			UITutorialFirstEnter tutorialFirstEnter = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UITutorialFirstEnter>();
			if(arg.action is ShowUIHintAction)
			{
				PlayerAction pressAction = (arg.action as ShowUIHintAction).pressObject;
				if(pressAction is QuickPressAction)
				{
					// An existing hint widget is reused, and one is loaded synchronously only when
					// none is present. It is configured and made visible only if that load
					// succeeded.
					UI_ActionQuickPress quickPress = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UI_ActionQuickPress>();
					if(!quickPress)
					{
						quickPress = MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UI_ActionQuickPress>("UI/UI_ActionQuickPress");
					}
					if(quickPress)
					{
						quickPress.SetInfo(pressAction as QuickPressAction);
						quickPress.SetVisible(true);
					}
				}else if(pressAction is JumpAction){
					UI_ActionLongPress longPress = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UI_ActionLongPress>();
					if(!longPress)
					{
						longPress = MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UI_ActionLongPress>("UI/UI_LongPressAction");
					}
					if(longPress)
					{
						longPress.SetInfo(pressAction as JumpAction);
						longPress.SetVisible(true);
					}
				}
			}
		}
		return true;
	}


	bool SceneLoadFinish(IEvent evt)
	{
		SceneLoadFinishArg arg = evt.Args as SceneLoadFinishArg;
		if(arg!=null)
		{
			// Any scene other than Splash and Main counts as a game scene. Main also clears the
			// level manager's last checkpoint before loading the main menu.
			if(arg.sceneName!="Splash" && arg.sceneName!="Main")
			{
				StartCoroutine(WaitGameSceneLoad());
			}
			if(arg.sceneName == "Main")
			{
				MonoBehaviourSingleton<LevelManager>.GetSingleton().LastCheckPoint = null;
				MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<UIMain>("UI/UI_Main",string.Empty);
			}
		}
		return true;
	}

	IEnumerator WaitGameSceneLoad()
	{
		// The game-main widget is only loaded in debug builds. The load is started before the
		// single yield, in the same frame the coroutine starts.
		if(GameUtil.isDebugBuild())
		{
			MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<UIGameMain>("UI/UI_GameMain",string.Empty);
		}
        yield return 0;
	}
}
