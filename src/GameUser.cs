/*
 * Owns the player's persistent UserInfo and reacts to broadcast events for game finish, goods
 * purchase, level unlock and unlimited-vitality purchase, saving through SaveData. Login reads a
 * login id from PlayerPrefs. When the id is zero it builds a new user from config rewards and the
 * level list; otherwise it loads the proto file named from the object name plus that id.
 * HandleAfterLogin then credits vitality recovered while away and shortens unlimited time. After
 * that, FixedUpdate keeps regenerating vitality and counting down unlimited time. Most accessors
 * dereference UserInfo directly, so Login must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using hawk;

public class GameUser : BaseObserver
{
	private void Awake()
	{
		this.SubscribeEvent(ActionEventDefine.EVENT_ID_GAME_FINISH, this.OnGameOver);
		this.SubscribeEvent(ActionEventDefine.EVENT_ID_BUY_GOODS, this.OnBuyGoods);
		this.SubscribeEvent(ActionEventDefine.EVENT_ID_UNLOCK_LEVEL, this.OnUnlockLevel);
		this.SubscribeEvent(ActionEventDefine.EVENT_ID_BUY_VITALITY_INFINITY, this.OnBuyVitalityInfinity);
	}

	private bool OnBuyVitalityInfinity(IEvent evt)
	{
		BuyInfinityVitalityArg buyInfinityVitalityArg = evt.Args as BuyInfinityVitalityArg;
		// The handler runs only when the event carries a BuyInfinityVitalityArg that converts to
		// true.
		bool flag = buyInfinityVitalityArg;
		if (flag)
		{
			this.HandleBuyVitalityInfinity(buyInfinityVitalityArg);
		}
		return false;
	}

	private void HandleBuyVitalityInfinity(BuyInfinityVitalityArg info)
	{
		this.AddInfinityTime(info.infinityTime);
		// Buying unlimited time also tops vitality up to MaxVitality right away.
		bool flag = this.UserInfo.vitality < this.UserInfo.MaxVitality;
		if (flag)
		{
			this.UserInfo.vitality = this.UserInfo.MaxVitality;
		}
	}

	public void AddInfinityTime(int hour)
	{
		// Hours are converted to milliseconds; for example, 2 hours adds 2 × 60 × 60 × 1000 =
		// 7,200,000.
		this.UserInfo.infinityVitalityTime += (long)(hour * 60 * 60 * 1000);
	}

	public bool HaveInfinityVitality()
	{
		// Unlimited vitality is active while the remaining milliseconds are positive.
		// HandleAfterLogin and FixedUpdate count this value down, and it may go negative.
		bool flag = this.UserInfo.infinityVitalityTime > 0L;
		return flag;
	}

	private bool OnUnlockLevel(IEvent evt)
	{
		UnLockLevelArg unLockLevelArg = evt.Args as UnLockLevelArg;
		bool flag = unLockLevelArg;
		if (flag)
		{
			this.HandleUnlockLevel(unLockLevelArg);
		}
		return false;
	}

	public bool IsVitalityEmpty()
	{
		// While unlimited vitality is active, the player is never treated as out of vitality.
		bool flag = this.HaveInfinityVitality();
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			result = (this.UserInfo.vitality <= 0);
		}
		return result;
	}

	public bool IsAlreadyBuy(int shop, int goodsId)
	{
		return this.UserInfo.IsAlreadyBuy(shop, goodsId);
	}

	public bool IsNoteEnough(int noteNum)
	{
		// Returns true when the balance of currency 2000 is at least noteNum, meaning the player
		// can afford that amount.
		bool flag = this.UserInfo.GetCurrency(2000) >= noteNum;
		return flag;
	}

	private void HandleUnlockLevel(UnLockLevelArg info)
	{
		AnalyticsObserver.SendRichEvent(AnalyticsEvent.LevelUnlock.ToString(), new string[]
		{
			AnalyticsSubEvent.UserId.ToString(),
			this.UserInfo.uid.ToString(),
			AnalyticsSubEvent.SceneName.ToString(),
			MonoBehaviourSingleton<LevelManager>.GetSingleton().GetLevel(info.levelId).sceneName
		});
		// The difficulty is unlocked in both the shared LevelInfo and the player's own UserLevel
		// record. The price is then deducted from currency 2000 and the data saved. No balance
		// check happens here; UIUnlockLevel checks IsNoteEnough before it sends the event.
		LevelInfo level = MonoBehaviourSingleton<LevelManager>.GetSingleton().GetLevel(info.levelId);
		level.UnlockDifficulty(info.levelDifficulty);
		UserLevel level2 = this.UserInfo.GetLevel(info.levelId, info.levelDifficulty);
		bool flag = level2 != null;
		if (flag)
		{
			level2.UnlockLevel(true);
		}
		this.UserInfo.CastCurrency(2000, info.levelPrice);
		this.SaveData();
	}

	private bool OnBuyGoods(IEvent evt)
	{
		BuyGoodsArg buyGoodsArg = evt.Args as BuyGoodsArg;
		bool flag = buyGoodsArg;
		if (flag)
		{
			this.HandleBuyGoods(buyGoodsArg);
		}
		return false;
	}

	private void HandleBuyGoods(BuyGoodsArg info)
	{
		AnalyticsObserver.SendRichEvent(AnalyticsEvent.ShopBuy.ToString(), new string[]
		{
			AnalyticsSubEvent.UserId.ToString(),
			this.UserInfo.uid.ToString(),
			AnalyticsSubEvent.BuyGoods.ToString(),
			string.Format("{0},{1}", info.goodsId.ToString(), info.itemNum)
		});
		AnalyticsObserver.SendShopInfo(info.goodsId.ToString(), info.itemNum, info.price);
		// The goods id becomes the reward typeId, so ClaimReward routes it to vitality, currency
		// or items and saves; the SaveData after it saves a second time.
		this.ClaimReward(new GameConfigReward[]
		{
			new GameConfigReward
			{
				typeId = info.goodsId,
				value = info.itemNum
			}
		});
		this.SaveData();
	}

	private void OnDestroy()
	{
		// Saving on destroy persists changes made by setters that do not save themselves, such as
		// SetLastPlayLevel, SetLastSkin and SetPassedGuideId.
		this.SaveData();
	}

	private bool OnGameOver(IEvent evt)
	{
		GameFinishArg gameFinishArg = evt.Args as GameFinishArg;
		if (gameFinishArg != null)
		{
			this.HandleGameOver(gameFinishArg);
		}
		return false;
	}

	public bool HasNoAd()
	{
		return this.UserInfo.GetItem(GameConfig.getConfig().constants.TYPE_NO_AD) != null;
	}

	private void HandleGameOver(GameFinishArg info)
	{
		LevelInfo levelInfo = info.info;
		// Progress is recorded on the player's entry for the current difficulty. Collected
		// currency is granted only when the level is finished, and the level's own rewards only on
		// a perfect finish; ClaimReward saves in those cases. The guide id is marked whatever the
		// result.
		UserLevel level = this.UserInfo.GetLevel(levelInfo.TypeId, (int)levelInfo.curDifficulty);
		if (level != null)
		{
			level.UpdateInfo(levelInfo.TypeId, info.process, (int)levelInfo.curDifficulty);
		}
		if (info.isFinish)
		{
			this.ClaimReward(info.CurrencyGetList.ToArray());
			if (levelInfo.isPerfectComplete())
			{
				this.ClaimReward(levelInfo.rewards.ToArray());
			}
		}
		if (MonoBehaviourSingleton<GuideManager>.GetSingleton().IsPassOperationGuide())
		{
			this.SetPassedGuideId(GuideManager.GUIDE_OPERATION_ID);
		}
	}

	public UserInfo UserInfo
	{
		get
		{
			return this._userInfo;
		}
		set
		{
			this._userInfo = value;
		}
	}

	public bool isLevelComplete(int levelId, int difficulty)
	{
		UserLevel level = this.UserInfo.GetLevel(levelId, difficulty);
		// A level counts as complete once its process reaches 100.
		return level != null && level.process >= 100;
	}

	private void CreateNewUser()
	{
		// The creation timestamp is passed to the UserInfo constructor and stored in PlayerPrefs
		// at the end. LoadData later opens name + lastLoginId, while SaveData writes name +
		// UserInfo.uid.
		this.lastLoginId = GameUtil.currentMilliseconds();
		this.UserInfo = new UserInfo(this.lastLoginId);
		// Each config init entry's rewards are claimed, and each ClaimReward call saves once.
		GameConfig.getConfig().inits.ForEach(delegate(GameConfigInit c)
		{
			this.ClaimReward(c.rewards.ToArray());
		});
		this.SetLastSkin(GameConfig.getConfig().constants.DEFAULT_SKIN_ID);
		this.UserInfo.setting.language = MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang;
		this.UserInfo.levelList.Clear();
		// Every level gets two UserLevel entries, for difficulty 0 and 1. The fourth argument is
		// true only for difficulty 0 of a level whose levelPrice is 0.
		MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels.ForEach(delegate(LevelInfo level)
		{
			this.UserInfo.levelList.Add(new UserLevel(level.TypeId, 0, 0, level.levelPrice == 0));
			this.UserInfo.levelList.Add(new UserLevel(level.TypeId, 0, 1, false));
		});
		this.SaveData();
		// Until this key is written, Login still reads 0 and creates a new user.
		PlayerPrefs.SetString(GameUser.USER_SAVE_DATA_LAST_LOGIN_ID, Convert.ToString(this.lastLoginId));
	}

	public void Login()
	{
		this.DataVersion = PlayerPrefs.GetInt(GameUser.DATA_VERSION, 0);
		// A missing key reads as "0", which marks a first run.
		this.lastLoginId = Convert.ToInt64(PlayerPrefs.GetString(GameUser.USER_SAVE_DATA_LAST_LOGIN_ID, "0"));
		this.loginTime = GameUtil.currentMilliseconds();
		if (this.lastLoginId == 0L)
		{
			this.CreateNewUser();
		}
		else
		{
			this.LoadData();
		}
		this.HandleAfterLogin();
	}

	public bool SetDataVersion(int version)
	{
		if (this.DataVersion != version)
		{
			this.DataVersion = version;
			PlayerPrefs.SetInt(GameUser.DATA_VERSION, version);
			return true;
		}
		return false;
	}

	public void HandleAfterLogin()
	{
		// Example: 1000 s away with RECOVERY_TIME 300 and AMOUNT_PER_RECOVERY 1 gives recovered =
		// 3 and vitalityTime = 100, so getVitalityTime then reports 200 s to the next point.
		// Recovery never exceeds MaxVitality.
		long num = (GameUtil.currentMilliseconds() - this.UserInfo.lastExitTime) / 1000L;
		long recovered = num / GameConfig.getConfig().constants.RECOVERY_TIME * GameConfig.getConfig().constants.AMOUNT_PER_RECOVERY;
		this.vitalityTime = (float)(num % GameConfig.getConfig().constants.RECOVERY_TIME);
		if (!this.IsVitalityFull())
		{
			if (recovered >= (long)(this.UserInfo.MaxVitality - this.UserInfo.vitality))
			{
				this.UserInfo.vitality = this.UserInfo.MaxVitality;
			}
			else
			{
				this.UserInfo.RecoveryVitality((int)recovered, false);
			}
		}
		bool flag3 = this.HaveInfinityVitality();
		if (flag3)
		{
			// The seconds spent away are subtracted as milliseconds, so unlimited time can drop
			// below zero, which HaveInfinityVitality treats as none.
			this.UserInfo.infinityVitalityTime -= num * 1000L;
		}
		this.isLogin = true;
		AnalyticsObserver.Login(this.UserInfo.uid);
	}

	public bool IsVitalityFull()
	{
		// A missing UserInfo counts as full, so getVitalityTime returns 0 before a user exists.
		return this.UserInfo == null || this.UserInfo.vitality >= this.UserInfo.MaxVitality;
	}

	public long getVitalityTime()
	{
		if (!this.IsVitalityFull())
		{
			// Seconds left until the next recovery step.
			return GameConfig.getConfig().constants.RECOVERY_TIME - (long)this.vitalityTime;
		}
		return 0L;
	}

	public long getInfinityTime()
	{
		bool flag = this.HaveInfinityVitality();
		long result;
		if (flag)
		{
			// timer holds the seconds not yet taken off the stored time (under one), converted to milliseconds here.
			result = this.UserInfo.infinityVitalityTime - (long)this.timer * 1000L;
		}
		else
		{
			result = 0L;
		}
		return result;
	}

	public void FixedUpdate()
	{
		if (this.isLogin && !this.IsVitalityFull())
		{
			// vitalityTime collects fixed-step seconds. On reaching RECOVERY_TIME one batch is
			// added and the counter restarts at 0, dropping any overshoot.
			if (this.vitalityTime >= (float)GameConfig.getConfig().constants.RECOVERY_TIME)
			{
				this.UserInfo.RecoveryVitality(GameConfig.getConfig().constants.AMOUNT_PER_RECOVERY, false);
				this.vitalityTime = 0f;
			}
			else
			{
				this.vitalityTime += Time.fixedDeltaTime;
			}
		}
		bool flag3 = this.HaveInfinityVitality();
		if (flag3)
		{
			// timer collects fixed-step seconds. Each whole second removes 1000 ms from the stored
			// unlimited time, and the fraction carries over.
			this.timer += Time.fixedDeltaTime;
			if (this.timer >= 1f)
			{
				this.timer -= 1f;
				this.UserInfo.infinityVitalityTime -= 1000L;
			}
		}
	}

	public void ClaimReward(params GameConfigReward[] rewards)
	{
		foreach (GameConfigReward reward in rewards)
		{
			// Each reward is routed by typeId: the vitality type goes to RecoveryVitality, the
			// note type to currency, and any other id becomes an item. Saving happens once after
			// the batch.
			if (reward.typeId == GameConfig.getConfig().constants.TYPE_VITALITY)
			{
				this.UserInfo.RecoveryVitality(reward.value, false);
			}
			else
			{
				if (reward.typeId == GameConfig.getConfig().constants.TYPE_NOTE)
				{
					this.UserInfo.AddCurrency(reward.typeId, reward.value);
				}
				else
				{
					this.UserInfo.AddItem(reward.typeId, reward.value);
				}
			}
		}
		this.SaveData();
	}

	public void SaveData()
	{
		// The save name is the GameObject's name followed by the uid.
		FileUtils.SaveProtoFile(base.name + this.UserInfo.uid, this.UserInfo.ConvertData());
	}

	public void LoadData()
	{
		// The file name uses lastLoginId, so it matches only if that equals the uid used by
		// SaveData.
		UserPlayerInfo userData = FileUtils.LoadProtoFile<UserPlayerInfo>(base.name + this.lastLoginId);
		this.UserInfo = new UserInfo(userData);
		MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang = this.UserInfo.setting.language;
		this.ApplyQualityLevel();
	}

	public UserSettingInfo GetGameSetting()
	{
		if (this.UserInfo == null)
		{
			// A placeholder user with id 0 lets settings be read before Login runs.
			this.UserInfo = new UserInfo(0L);
		}
		if (this.UserInfo.setting == null)
		{
			this.UserInfo.setting = new UserSettingInfo();
		}
		return this.UserInfo.setting;
	}

	public int GetLastPlayLevel()
	{
		return this.UserInfo.lastPlayLevel;
	}

	public int GetLastPlayDifflculty()
	{
		return this.UserInfo.lastPlayDifficulty;
	}

	public void SetLastPlayLevel(int levelId, int difficulty)
	{
		this.UserInfo.lastPlayLevel = levelId;
		this.UserInfo.lastPlayDifficulty = difficulty;
	}

	public int GetLastSkin()
	{
		return this.UserInfo.lastSkin;
	}

	public void SetLastSkin(int skinId)
	{
		this.UserInfo.lastSkin = skinId;
	}

	public bool HasPassedGuide(int id)
	{
		return this.UserInfo.passedGuideIds.Contains(id);
	}

	public bool HasPassedAllGuides(params int[] ids)
	{
		List<int> list = ids.ToList<int>();
		// An empty ids list yields true.
		return list.TrueForAll((int c) => this.UserInfo.passedGuideIds.Contains(c));
	}

	public void SetPassedGuideId(params int[] passedIds)
	{
		// Nothing is saved here; OnDestroy or a later save writes it.
		passedIds.ToList().ForEach(delegate(int c)
		{
			this.UserInfo.passedGuideIds.Add(c);
		});
	}

	public void ToggleActionHint()
	{
		this.UserInfo.setting.enableActionHint = !this.UserInfo.setting.enableActionHint;
		this.SaveData();
	}

	private void ApplyQualityLevel()
	{
		// Quality 0 and 1 cap the frame rate at 30 and quality 2 at 60; other values leave the
		// frame rate unchanged.
		QualitySettings.SetQualityLevel(this.UserInfo.setting.quality);
		if (this.UserInfo.setting.quality == 0)
		{
			Application.targetFrameRate = 30;
		}
		if (this.UserInfo.setting.quality == 1)
		{
			Application.targetFrameRate = 30;
		}
		if (this.UserInfo.setting.quality == 2)
		{
			Application.targetFrameRate = 60;
		}
	}

	public void ChangeQuality()
	{
		// Cycles quality 0 → 1 → 2 → 0.
		this.UserInfo.setting.quality++;
		if (this.UserInfo.setting.quality >= 3)
		{
			this.UserInfo.setting.quality = 0;
		}
		this.ApplyQualityLevel();
		this.SaveData();
	}

	public void ChangeLanguage(string language)
	{
		this.UserInfo.setting.language = language;
		MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang = language;
		this.SaveData();
	}

	public const string USER_SAVE_DATA_LAST_LOGIN_ID = "USER_SAVE_DATA_LAST_LOGIN_ID";

	public const string DATA_VERSION = "DATA_VERSION";

	public long lastLoginId;

	public long loginTime;

	private UserInfo _userInfo;

	private bool isLogin;

	private float vitalityTime;

	private float timer;

	internal int DataVersion = 100;
}
