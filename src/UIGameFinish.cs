/*
 * Level-complete panel. Awake hides every effect and crown and adds a light under the UISystem.
 * Init then stores the level data that the coroutines read (levelInfo, itemUnlockInfos, getNote,
 * totalNote), fills the texts and the cover, and hooks two animation callbacks. The finish event
 * triggers cdmove. The special event either runs ShowLevelItem, which flies an effect to a crown
 * point for each unlocked item and, on a perfect run, shows the crown and counts up the extra note
 * reward, or shows the crowns at once; both paths end by triggering nextmusic.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using hawk;

public class UIGameFinish : IUIWidget {
	/// <summary>
	/// Seconds the note text takes to count up from the earned notes to the earned notes plus the
	/// extra reward.
	/// </summary>
	private const float SHOW_EXTRA_REWARD_TIME = 1f;

	/// <summary>
	/// Delay after starting one item's fly effect before the next unlocked item starts, so the
	/// effects take off one after another.
	/// </summary>
	private const float SHOW_LEVEL_ITEM_EFFECT_DT = 0.5f;

	/// <summary>
	/// Extra wait after the item loop ends, before the crown appears and the item group fades.
	/// </summary>
	private const float SHOW_LEVEL_ITEM_EFFECT_WAIT_TIME = 1.5f;

	private const float FLY_TO_TARGET_TIME = 1.5f;

	private AnimateEvent animEvent;

	private LevelInfo levelInfo;

	private int totalNote;

	private int getNote;

	private ShowLevelItem uiLevelItem;

	/// <summary>
	/// Unlock flags in the order of LevelItemUnlockinfo's values; index i drives level item slot i,
	/// effect i and crown point i.
	/// </summary>
	private List<bool> itemUnlockInfos;

	private List<LevelInfo> levels;

	private bool isPerfectComplete;

	private GameObject lightUI;

	private List<PickUpRewardAction> PickUpList = new List<PickUpRewardAction>();

	private void Awake()
	{
		Install(typeof(TAG_LIST));
		Install(typeof(TAG_LEVEL_ITEM));
		Install(typeof(TAG_CROWN_LIGTH));
		Install(typeof(TAG_ITEM_GET_EFFECT));
		base.Anim = GetComponent<Animator>();
		animEvent = GetComponent<AnimateEvent>();
		Show(TAG_LIST.ItemGetEffect.ToString(), false);
		Show(TAG_LIST.ExtraRewardEffect.ToString(), false);
		Show(TAG_LIST.perfactCrown.ToString(), false);
		// Three matches the three names in each slot enum, so casting i selects Effect1 to Effect3
		// and CrownPoint1 to CrownPoint3.
		for (int i = 0; i < 3; i++)
		{
			Show(((TAG_ITEM_GET_EFFECT)i).ToString(), false);
			Show(((TAG_CROWN_LIGTH)i).ToString(), false);
		}
		lightUI = GameUIUtil.setPrefebOnParent("UI/UILight", MonoBehaviourSingleton<UISystem>.GetSingleton().transform, true);
		Light light = GameUtil.GetComponentInChildren<Light>(lightUI.transform);
		// The culling mask is a bit mask, so shifting 1 by the layer index makes the light affect
		// only the UIModel layer.
		light.cullingMask = 1 << LayerMask.NameToLayer(ResourceDef.Layer_ENUM.UIModel.ToString());
		levels = MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels;
	}

	private void OnDestroy()
	{
		// The level item widget is kept in the UISystem's widget list and the light sits under the
		// UISystem, so they must be closed here or they would outlive it.
		if (uiLevelItem != null)
		{
			uiLevelItem.CloseSelf();
		}
		if (lightUI != null)
		{
			Object.Destroy(lightUI);
		}
	}

	/// <summary>
	/// Plays showItem and waits for its finish event before revealing the item slots, so the slots
	/// appear only once that clip has ended.
	/// </summary>
	public IEnumerator ShowLevelItem()
	{
		bool isAnimOver = false;
		base.Anim.SetTrigger(AnimParam.showItem.ToString());
		// Without an AnimateEvent no finish event can arrive, so the coroutine stops here instead
		// of waiting forever.
		if (animEvent == null)
		{
			yield break;
		}
		animEvent.onAnimateFinish = delegate
		{
			isAnimOver = true;
		};
		yield return new WaitUntil(() => isAnimOver);
		Show(TAG_LIST.ItemGetEffect.ToString(), true);
		for (int i = 0; i < 3 && i < itemUnlockInfos.Count; i++)
		{
			Transform levelItem = uiLevelItem.GetLevelItem(i);
			Show(levelItem.gameObject, true);
			// Only the level's own slots (at most three) are shown.
			if (itemUnlockInfos[i])
			{
				// Effects run in parallel, and only the delay spaces them. For flags [true, false,
				// true], the effects start at 0 s and 0.5 s, the loop ends at 1.0 s and the crown
				// step begins at 2.5 s; a locked slot is shown but adds no delay.
				StartCoroutine(ShowItemEffect(i, i));
				yield return new WaitForSeconds(SHOW_LEVEL_ITEM_EFFECT_DT);
			}
		}
		yield return new WaitForSeconds(SHOW_LEVEL_ITEM_EFFECT_WAIT_TIME);
		if (isPerfectComplete)
		{
			Show(TAG_LIST.perfactCrown.ToString(), true);
			UIFadeEffect crownFade = AddChildComponent<UIFadeEffect>(TAG_LIST.perfactCrown.ToString());
			crownFade.PlayAnim(true, 2f);
			yield return StartCoroutine(ShowExtraRewardEffect());
		}
		UIFadeEffect itemGroupFade = uiLevelItem.gameObject.AddComponent<UIFadeEffect>();
		itemGroupFade.PlayAnim(false, 0.5f);
		base.Anim.SetTrigger(AnimParam.nextmusic.ToString());
	}

	/// <summary>
	/// Looks up the effect child and the crown child by their enum names and returns the Transform
	/// overload's coroutine, so the caller must start it.
	/// </summary>
	public IEnumerator ShowItemEffect(int itemIndex, int crownIndex)
	{
		Transform flyObj = GetChildComponent<Transform>(((TAG_ITEM_GET_EFFECT)itemIndex).ToString());
		Transform targetItem = GetChildComponent<Transform>(((TAG_CROWN_LIGTH)crownIndex).ToString());
		return ShowItemEffect(flyObj, targetItem, FLY_TO_TARGET_TIME);
	}

	/// <summary>
	/// Builds a three-point path: waypoints at one third and two thirds of the vertical distance,
	/// jittered by about ±100 and ±200 in x and ±50 in y, then the target's x and y at flyObj's own
	/// z. For example, a flyer at y 0 and a target at y 300 pass near y 100 and y 200. The wait has
	/// the same length as the linear tween.
	/// </summary>
	public IEnumerator MoveItemToTarget(Transform flyObj, Transform targetItem, float time)
	{
		float distanceY = targetItem.position.y - flyObj.position.y;
		List<Vector3> pathObjs = new List<Vector3>();
		pathObjs.Add(new Vector3(flyObj.position.x + (float)Random.Range(-100, 100), flyObj.position.y + distanceY / 3f + (float)Random.Range(-50, 50), flyObj.position.z));
		pathObjs.Add(new Vector3(flyObj.position.x + (float)Random.Range(-200, 200), flyObj.position.y + distanceY * 2f / 3f + (float)Random.Range(-50, 50), flyObj.position.z));
		pathObjs.Add(new Vector3(targetItem.position.x, targetItem.position.y, flyObj.position.z));
		iTween.MoveTo(flyObj.gameObject, time, pathObjs.ToArray(), iTween.EaseType.linear);
		yield return new WaitForSeconds(time);
	}

	/// <summary>
	/// Flies the extra reward effect to the note background and then counts the note text up to
	/// getNote plus every TYPE_NOTE reward of the level; with 40 earned notes, rewards of 10 and 5
	/// and 100 in total, the text goes from 40/100 to 55/100.
	/// </summary>
	public IEnumerator ShowExtraRewardEffect()
	{
		Transform flyObj = GetChildComponent<Transform>(TAG_LIST.ExtraRewardEffect.ToString());
		Transform targetItem = GetChildComponent<Transform>(TAG_LIST.image_NoteBg.ToString());
		Show(TAG_LIST.ExtraRewardEffect.ToString(), true);
		yield return StartCoroutine(ShowItemEffect(flyObj, targetItem, FLY_TO_TARGET_TIME));
		int fromValue = getNote;
		int extraReward = 0;
		levelInfo.rewards.ForEach(delegate(GameConfigReward rw)
		{
			if (rw.typeId == GameConfig.getConfig().constants.TYPE_NOTE)
			{
				extraReward += rw.value;
			}
		});
		int finishValue = getNote + extraReward;
		float curValue = fromValue;
		float totalTime = SHOW_EXTRA_REWARD_TIME;
		float time = 0f;
		// Time advances after the lerp, so the first frame shows fromValue; the last lerp can stop
		// short of finishValue, and the final SetText after the loop writes the exact total.
		while (time <= totalTime)
		{
			curValue = Mathf.Lerp(fromValue, finishValue, time / totalTime);
			time += Time.deltaTime;
			// The cast truncates, so an interpolated value of 47.8 shows as 47.
			SetText(TAG_LIST.Text_Note.ToString(), $"{(int)curValue}/{totalNote}");
			yield return null;
		}
		SetText(TAG_LIST.Text_Note.ToString(), $"{finishValue}/{totalNote}");
	}

	/// <summary>
	/// Expects children named normal and explode under flyObj. The explode child stays hidden
	/// during the flight and is then shown, with a wait for its AnimateEvent finish event if it has
	/// one, before the flyer hides and the target appears.
	/// </summary>
	public IEnumerator ShowItemEffect(Transform flyObj, Transform targetItem, float time)
	{
		Show(flyObj.gameObject, true);
		Transform effNormal = GameUIUtil.GetChild(flyObj, "normal");
		Transform effExplode = GameUIUtil.GetChild(flyObj, "explode");
		Show(effExplode.gameObject, false);
		yield return StartCoroutine(MoveItemToTarget(flyObj, targetItem, time));
		Show(effExplode.gameObject, true);
		AnimateEvent animEvent = effExplode.GetComponent<AnimateEvent>();
		if (animEvent)
		{
			bool isAnimOver = false;
			animEvent.onAnimateFinish = delegate
			{
				isAnimOver = true;
			};
			yield return new WaitUntil(() => isAnimOver);
		}
		Show(effNormal.gameObject, false);
		Show(flyObj.gameObject, false);
		Show(targetItem.gameObject, true);
		yield return null;
	}

	/// <summary>
	/// Must run after Awake, which sets animEvent and hides the effects. Without an AnimateEvent,
	/// no callbacks are hooked, so neither cdmove nor the item sequence is ever triggered.
	/// </summary>
	public void Init(GameFinishArg gameOverArg)
	{
		levelInfo = gameOverArg.info;
		itemUnlockInfos = gameOverArg.LevelItemUnlockinfo.Values.ToList();
		// Perfect means every level item is unlocked: three true flags for three LevelItems gives
		// true, and two of three gives false.
		isPerfectComplete = itemUnlockInfos.Count((bool c) => c) == levelInfo.LevelItems.Count;
		getNote = 0;
		foreach (GameConfigReward currencyGet in gameOverArg.CurrencyGetList)
		{
			if (currencyGet.typeId == GameConfig.getConfig().constants.TYPE_NOTE)
			{
				getNote += currencyGet.value;
			}
		}
		totalNote = gameOverArg.totalNote;
		SetText(TAG_LIST.Text_Title.ToString(), levelInfo.title);
		SetText(TAG_LIST.Text_Note.ToString(), $"{getNote}/{totalNote}");
		GameObject cover = Object.Instantiate(GameUIUtil.getPrefeb<GameObject>(levelInfo.coverImgPath), Child[TAG_LIST.ImgCover.ToString()].transform);
		cover.transform.localPosition = Vector3.zero;
		cover.transform.localScale = Vector3.one;
		cover.GetComponentInChildren<Text>().text = levelInfo.title;
		if (animEvent)
		{
			animEvent.onAnimateFinish = delegate
			{
				base.Anim.SetTrigger(AnimParam.cdmove.ToString());
			};
			animEvent.onAnimateSpecial = delegate
			{
				Destroy(cover);
				// The item sequence plays only when the level was not already perfect and this run
				// reported unlock info; otherwise the crown points are shown only for an already
				// perfect level, and the next animation starts at once.
				if (!gameOverArg.AlreadyPerfectCompleteLevel && gameOverArg.LevelItemUnlockinfo.Count > 0)
				{
					StartCoroutine(ShowLevelItem());
				}
				else
				{
					for (int i = 0; i < 3; i++)
					{
						Show(((TAG_CROWN_LIGTH)i).ToString(), gameOverArg.AlreadyPerfectCompleteLevel);
					}
					base.Anim.SetTrigger(AnimParam.nextmusic.ToString());
				}
			};
		}
		AddButtonOnClick(TAG_LIST.BtnReturnMain.ToString(), delegate
		{
			new SceneLoadArg("Main").SendEvent();
			CloseSelf();
		});
		AddButtonOnClick(TAG_LIST.BtnShare.ToString(), delegate
		{
		});
		AddButtonOnClick(TAG_LIST.Button_Next.ToString(), delegate
		{
			MonoBehaviourSingleton<LevelManager>.GetSingleton().LastCheckPoint = null;
			// Picks the level after this one in the level list; the last level stays the last played.
			LevelInfo level = MonoBehaviourSingleton<LevelManager>.GetSingleton().GetLevel(levels[Mathf.Min(levels.FindIndex((LevelInfo c) => c.TypeId == levelInfo.TypeId) + 1, levels.Count - 1)].TypeId);
			// Any difficulty other than the first maps to 1, so the saved difficulty is always 0
			// or 1.
			int selectedDifficultLevel = (((int)levelInfo.curDifficulty != 0) ? 1 : 0);
			BaseObserver.GetSingleton<GameUser>().SetLastPlayLevel(level.TypeId, selectedDifficultLevel);
			new SceneLoadArg("Main").SendEvent(0);
			CloseSelf();
		});
		// The widget is loaded under LevelItemGroup, and its three slots are hidden at once so
		// that only ShowLevelItem reveals them.
		uiLevelItem = MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<ShowLevelItem>("UI/FinishItemGroup", GetChildComponent<Transform>(TAG_LIST.LevelItemGroup.ToString()), true);
		uiLevelItem.SetInfo(levelInfo, gameOverArg.LevelItemUnlockinfo);
		Show(TAG_LIST.perfactCrown.ToString(), gameOverArg.AlreadyPerfectCompleteLevel);
		for (int i = 0; i < 3; i++)
		{
			Transform levelItem = uiLevelItem.GetLevelItem(i);
			Show(levelItem.gameObject, false);
		}
	}

	private enum AnimParam
	{
		cdmove,
		nextmusic,
		showItem
	}

	private enum TAG_CROWN_LIGTH
	{
		CrownPoint1,
		CrownPoint2,
		CrownPoint3
	}

	private enum TAG_ITEM_GET_EFFECT
	{
		Effect1,
		Effect2,
		Effect3
	}

	private enum TAG_LEVEL_ITEM
	{
		LevelItem1,
		LevelItem2,
		LevelItem3
	}

	private enum TAG_LIST
	{
		image_NoteBg,
		Text_Title,
		ImgCover,
		Text_Note,
		Button_Next,
		BtnReturnMain,
		BtnShare,
		LevelItemGroup,
		ItemGetEffect,
		ExtraRewardEffect,
		perfactCrown
	}
}
