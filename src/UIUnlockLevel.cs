/*
 * A dialog that offers a locked level either as an ad-funded trial or as a purchase. Init fills
 * the title and price, fits the text backgrounds, and wires the close, Left and Right buttons.
 * Right sends an UnLockLevelArg event, which GameUser handles by unlocking the level and deducting
 * the price, then starts the level or opens a pay list.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIUnlockLevel : IUIWidget
{
	public override bool IsDialogPanel()
	{
		return true;
	}

	private void Awake()
	{
		// TAG_LIST is installed before any child is looked up by one of its names.
		this.Install(typeof(TAG_LIST));
		this.titleText = this.GetChildComponent<Text>(TAG_LIST.Text_Title.ToString());
		this.titleImg = this.GetChildComponent<RectTransform>(TAG_LIST.image_Title.ToString());
		this.unlockText = this.GetChildComponent<Text>(TAG_LIST.Text_Unlock.ToString());
	}

	public void Init(LevelInfo levelInfo)
	{
		this.SetText(TAG_LIST.Text_Title.ToString(), levelInfo.title);
		GameUIUtil.autoFitTextBg(this.titleText, this.titleText.rectTransform, 20f, 24f, 0f, 0f);
		GameUIUtil.autoFitTextBg(this.titleText, this.titleImg, 50f, 24f, 0f, 0f);
		GameUIUtil.autoFitTextBg(this.unlockText, this.unlockText.rectTransform, 20f, 24f, 0f, 0f);
		this.SetText(TAG_LIST.Text_LevelPrice.ToString(), levelInfo.levelPrice.ToString());
		this.AddButtonOnClick(TAG_LIST.Button_Close.ToString(), delegate()
		{
			this.CloseSelf();
		});
		this.AddButtonOnClick(TAG_LIST.Button_Left.ToString(), delegate()
		{
			// With no vitality, Left opens pay list 4 instead of showing the ad. Otherwise the
			// level starts only if the ad succeeds, and a failure dialog appears if it does not.
			bool flag = BaseObserver.GetSingleton<GameUser>().IsVitalityEmpty();
			if (flag)
			{
				new OpenPayListArg(4).SendEvent(IEvent.ESendType.Broad);
			}
			else
			{
				MonoBehaviourSingleton<ADManager>.GetSingleton().ShowADByEnv(AD_ENV.levelTry, delegate(bool isSuccess)
				{
					bool flag3 = isSuccess;
					if (flag3)
					{
						MonoBehaviourSingleton<LevelManager>.GetSingleton().StartLevel(levelInfo);
					}
					else
					{
						GameUIUtil.showDialog("LB_AD_PLAY_FAILD", "LB_YES", null);
					}
				});
			}
		});
		this.AddButtonOnClick(TAG_LIST.Button_Right.ToString(), delegate()
		{
			bool flag = BaseObserver.GetSingleton<GameUser>().IsNoteEnough(levelInfo.levelPrice);
			if (flag)
			{
				// The unlock event is sent before the vitality check, so the level is bought even
				// when the player is then sent to pay list 4. The dialog stays open when the level
				// starts. A short balance opens pay list 5 instead.
				new UnLockLevelArg(levelInfo.TypeId, (int)levelInfo.curDifficulty, levelInfo.levelPrice).SendEvent(IEvent.ESendType.Broad);
				bool flag2 = BaseObserver.GetSingleton<GameUser>().IsVitalityEmpty();
				if (flag2)
				{
					new OpenPayListArg(4).SendEvent(IEvent.ESendType.Broad);
					this.CloseSelf();
				}
				else
				{
					MonoBehaviourSingleton<LevelManager>.GetSingleton().StartLevel(levelInfo);
				}
			}
			else
			{
				new OpenPayListArg(5).SendEvent(IEvent.ESendType.Broad);
				this.CloseSelf();
			}
		});
	}

	private Text titleText;

	private RectTransform titleImg;

	private Text unlockText;

	private enum TAG_LIST
	{
		image_Title,
		Text_Title,
		Button_Close,
		Text_Unlock,
		Button_Left,
		Button_Right,
		Text_LevelPrice
	}
}
