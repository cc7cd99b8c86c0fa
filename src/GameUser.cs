using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using hawk;

// Token: 0x020010B1 RID: 4273
public class GameUser : BaseObserver
{
	// Token: 0x0600B507 RID: 46343 RVA: 0x00792C14 File Offset: 0x00790E14
	private void Awake()
	{
		// Each handler ignores arguments of another type and returns false.
		this.SubscribeEvent(10003, new EventCallback(this.OnGameOver));
		this.SubscribeEvent(10007, new EventCallback(this.OnBuyGoods));
		this.SubscribeEvent(10008, new EventCallback(this.OnUnlockLevel));
		this.SubscribeEvent(10013, new EventCallback(this.OnBuyVitalityInfinity));
	}

	// Token: 0x0600B508 RID: 46344 RVA: 0x00792C78 File Offset: 0x00790E78
	private bool OnBuyVitalityInfinity(IEvent evt)
	{
		BuyInfinityVitalityArg buyInfinityVitalityArg = evt.Args as BuyInfinityVitalityArg;
		bool flag = buyInfinityVitalityArg;
		if (flag)
		{
			this.HandleBuyVitalityInfinity(buyInfinityVitalityArg);
		}
		return false;
	}

	// Token: 0x0600B509 RID: 46345 RVA: 0x00792CA4 File Offset: 0x00790EA4
	private void HandleBuyVitalityInfinity(BuyInfinityVitalityArg info)
	{
		// Infinite vitality also tops regular vitality up to the maximum. A value already at or
		// above the maximum is left alone.
		this.AddInfinityTime(info.infinityTime);
		bool flag = this.UserInfo.vitality < this.UserInfo.MaxVitality;
		if (flag)
		{
			this.UserInfo.vitality = this.UserInfo.MaxVitality;
		}
	}

	// Token: 0x0600B50A RID: 46346 RVA: 0x00792CED File Offset: 0x00790EED
	public void AddInfinityTime(int hour)
	{
		// Hours are converted to milliseconds, for example 2 h adds 7,200,000.
		this.UserInfo.infinityVitalityTime += (long)(hour * 60 * 60 * 1000);
	}

	// Token: 0x0600B50B RID: 46347 RVA: 0x00792D08 File Offset: 0x00790F08
	public bool HaveInfinityVitality()
	{
		bool flag = this.UserInfo.infinityVitalityTime > 0L;
		return flag;
	}

	// Token: 0x0600B50C RID: 46348 RVA: 0x00792D30 File Offset: 0x00790F30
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

	// Token: 0x0600B50D RID: 46349 RVA: 0x00792D5C File Offset: 0x00790F5C
	public bool IsVitalityEmpty()
	{
		// Infinite vitality overrides the stored count.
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

	// Token: 0x0600B50E RID: 46350 RVA: 0x00792D92 File Offset: 0x00790F92
	public bool IsAlreadyBuy(int shop, int goodsId)
	{
		return this.UserInfo.IsAlreadyBuy(shop, goodsId);
	}

	// Token: 0x0600B50F RID: 46351 RVA: 0x00792DA4 File Offset: 0x00790FA4
	public bool IsNoteEnough(int noteNum)
	{
		// Equality counts as enough.
		bool flag = this.UserInfo.GetCurrency(2000) >= noteNum;
		return flag;
	}

	// Token: 0x0600B510 RID: 46352 RVA: 0x00792DCC File Offset: 0x00790FCC
	private void HandleUnlockLevel(UnLockLevelArg info)
	{
		// Analytics is sent before the level is changed.
		AnalyticsObserver.SendRichEvent(AnalyticsEvent.LevelUnlock.ToString(), new string[]
		{
			AnalyticsSubEvent.UserId.ToString(),
			this.UserInfo.uid.ToString(),
			AnalyticsSubEvent.SceneName.ToString(),
			MonoBehaviourSingleton<LevelManager>.GetSingleton().GetLevel(info.levelId).sceneName
		});
		LevelInfo level = MonoBehaviourSingleton<LevelManager>.GetSingleton().GetLevel(info.levelId);
		level.UnlockDifficulty(info.levelDifficulty);
		// A missing UserLevel skips the flag, but the price is still charged and saved.
		UserLevel level2 = this.UserInfo.GetLevel(info.levelId, info.levelDifficulty);
		bool flag = level2 != null;
		if (flag)
		{
			level2.UnlockLevel(true);
		}
		this.UserInfo.CastCurrency(2000, info.levelPrice);
		this.SaveData();
	}

	// Token: 0x0600B511 RID: 46353 RVA: 0x00792EA0 File Offset: 0x007910A0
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

	// Token: 0x0600B512 RID: 46354 RVA: 0x00792ECC File Offset: 0x007910CC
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
		// The purchase goes through ClaimReward, which routes by type and already saves once.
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

	// Token: 0x0600B513 RID: 46355 RVA: 0x00792F98 File Offset: 0x00791198
	private void OnDestroy()
	{
		this.SaveData();
	}

	// Token: 0x0600B514 RID: 46356 RVA: 0x00792FA4 File Offset: 0x007911A4
	private bool OnGameOver(IEvent evt)
	{
		GameFinishArg gameFinishArg = evt.Args as GameFinishArg;
		bool flag = gameFinishArg != null;
		if (flag)
		{
			this.HandleGameOver(gameFinishArg);
		}
		return false;
	}

	// Token: 0x0600B515 RID: 46357 RVA: 0x00792FD0 File Offset: 0x007911D0
	public bool HasNoAd()
	{
		return this.UserInfo.GetItem(GameConfig.getConfig().constants.TYPE_NO_AD) != null;
	}

	// Token: 0x0600B516 RID: 46358 RVA: 0x00793010 File Offset: 0x00791210
	private void HandleGameOver(GameFinishArg info)
	{
		LevelInfo info2 = info.info;
		// Progress is recorded whether or not the level was finished. Rewards come only on finish,
		// and a perfect run adds the level's own rewards on top.
		UserLevel level = this.UserInfo.GetLevel(info2.TypeId, (int)info2.curDifficulty);
		bool flag = level != null;
		if (flag)
		{
			level.UpdateInfo(info2.TypeId, info.process, (int)info2.curDifficulty);
		}
		bool isFinish = info.isFinish;
		if (isFinish)
		{
			this.ClaimReward(info.CurrencyGetList.ToArray());
			bool flag2 = info2.isPerfectComplete();
			if (flag2)
			{
				List<GameConfigReward> rewards = info2.rewards;
				this.ClaimReward(rewards.ToArray());
			}
		}
		bool flag3 = MonoBehaviourSingleton<GuideManager>.GetSingleton().IsPassOperationGuide();
		if (flag3)
		{
			// A new int[1] holds the single guide id 0.
			int[] passedIds = new int[1];
			this.SetPassedGuideId(passedIds);
		}
	}

	// Token: 0x1700706D RID: 28781
	// (get) Token: 0x0600B517 RID: 46359 RVA: 0x007930C8 File Offset: 0x007912C8
	// (set) Token: 0x0600B518 RID: 46360 RVA: 0x007930E0 File Offset: 0x007912E0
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

	// Token: 0x0600B519 RID: 46361 RVA: 0x007930EC File Offset: 0x007912EC
	public bool isLevelComplete(int levelId, int difficulty)
	{
		UserLevel level = this.UserInfo.GetLevel(levelId, difficulty);
		// Complete means progress of at least 100.
		return level != null && level.process >= 100;
	}

	// Token: 0x0600B51A RID: 46362 RVA: 0x00793118 File Offset: 0x00791318
	private void CreateNewUser()
	{
		// The creation time in milliseconds is used both as lastLoginId and as the value LoadData
		// appends to the save name. SaveData appends UserInfo.uid, so the two must match for the
		// file to load.
		this.lastLoginId = GameUtil.currentMilliseconds();
		this.UserInfo = new UserInfo(this.lastLoginId);
		// Each init reward set saves through ClaimReward.
		GameConfig.getConfig().inits.ForEach(delegate(GameConfigInit c)
		{
			this.ClaimReward(c.rewards.ToArray());
		});
		this.SetLastSkin(GameConfig.getConfig().constants.DEFAULT_SKIN_ID);
		this.UserInfo.setting.language = MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang;
		this.UserInfo.levelList.Clear();
		// Every level gets two entries. Difficulty 0 is unlocked only when its price is 0, and
		// difficulty 1 starts locked.
		MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels.ForEach(delegate(LevelInfo level)
		{
			this.UserInfo.levelList.Add(new UserLevel(level.TypeId, 0, 0, level.levelPrice == 0));
			this.UserInfo.levelList.Add(new UserLevel(level.TypeId, 0, 1, false));
		});
		this.SaveData();
		// The login id is stored after the save. If it is missing at the next launch, a new user
		// is created.
		PlayerPrefs.SetString(GameUser.USER_SAVE_DATA_LAST_LOGIN_ID, Convert.ToString(this.lastLoginId));
	}

	// Token: 0x0600B51B RID: 46363 RVA: 0x007931BC File Offset: 0x007913BC
	public void Login()
	{
		this.DataVersion = PlayerPrefs.GetInt(GameUser.DATA_VERSION, 0);
		this.lastLoginId = Convert.ToInt64(PlayerPrefs.GetString(GameUser.USER_SAVE_DATA_LAST_LOGIN_ID, "0"));
		this.loginTime = GameUtil.currentMilliseconds();
		// An id of 0, the default, means no saved user.
		bool flag = this.lastLoginId == 0L;
		if (flag)
		{
			this.CreateNewUser();
		}
		else
		{
			this.LoadData();
		}
		this.HandleAfterLogin();
	}

	// Token: 0x0600B51C RID: 46364 RVA: 0x00793234 File Offset: 0x00791434
	public bool SetDataVersion(int version)
	{
		// Returns true and persists only when the version actually changed.
		bool flag = this.DataVersion != version;
		bool result;
		if (flag)
		{
			this.DataVersion = version;
			PlayerPrefs.SetInt(GameUser.DATA_VERSION, version);
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	// Token: 0x0600B51D RID: 46365 RVA: 0x00793274 File Offset: 0x00791474
	public void HandleAfterLogin()
	{
		// Offline recovery uses whole elapsed seconds. Example: RECOVERY_TIME 300,
		// AMOUNT_PER_RECOVERY 1 and 1000 s away give 3 points, with 100 s carried into
		// vitalityTime.
		long num = (GameUtil.currentMilliseconds() - this.UserInfo.lastExitTime) / 1000L;
		long num2 = num / GameConfig.getConfig().constants.RECOVERY_TIME * GameConfig.getConfig().constants.AMOUNT_PER_RECOVERY;
		this.vitalityTime = (float)(num % GameConfig.getConfig().constants.RECOVERY_TIME);
		bool flag = !this.IsVitalityFull();
		if (flag)
		{
			// The gain is capped at the maximum.
			bool flag2 = num2 >= (long)(this.UserInfo.MaxVitality - this.UserInfo.vitality);
			if (flag2)
			{
				this.UserInfo.vitality = this.UserInfo.MaxVitality;
			}
			else
			{
				this.UserInfo.RecoveryVitality((int)num2, false);
			}
		}
		bool flag3 = this.HaveInfinityVitality();
		if (flag3)
		{
			// Offline time is taken off the infinite period in milliseconds. The period may reach
			// zero or below, which ends it.
			this.UserInfo.infinityVitalityTime -= num * 1000L;
		}
		this.isLogin = true;
		AnalyticsObserver.Login(this.UserInfo.uid);
	}

	// Token: 0x0600B51E RID: 46366 RVA: 0x00793365 File Offset: 0x00791565
	public bool IsVitalityFull()
	{
		// A null UserInfo counts as full, so no recovery runs before login.
		return this.UserInfo == null || this.UserInfo.vitality >= this.UserInfo.MaxVitality;
	}

	// Token: 0x0600B51F RID: 46367 RVA: 0x0079338C File Offset: 0x0079158C
	public long getVitalityTime()
	{
		bool flag = !this.IsVitalityFull();
		long result;
		if (flag)
		{
			// This is the number of seconds until the next recovery.
			result = GameConfig.getConfig().constants.RECOVERY_TIME - (long)this.vitalityTime;
		}
		else
		{
			result = 0L;
		}
		return result;
	}

	// Token: 0x0600B520 RID: 46368 RVA: 0x007933C4 File Offset: 0x007915C4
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

	// Token: 0x0600B521 RID: 46369 RVA: 0x00793408 File Offset: 0x00791608
	public void FixedUpdate()
	{
		// Recovery advances on fixedDeltaTime. Reaching RECOVERY_TIME adds one batch and resets to
		// 0, dropping any overshoot.
		bool flag = this.isLogin && !this.IsVitalityFull();
		if (flag)
		{
			bool flag2 = this.vitalityTime >= (float)GameConfig.getConfig().constants.RECOVERY_TIME;
			if (flag2)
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
			this.timer += Time.fixedDeltaTime;
			if (this.timer >= 1f)
			{
				this.timer -= 1f;
				this.UserInfo.infinityVitalityTime -= 1000L;
			}
		}
	}

	// Token: 0x0600B522 RID: 46370 RVA: 0x007934BC File Offset: 0x007916BC
	public void ClaimReward(params GameConfigReward[] rewards)
	{
		foreach (GameConfigReward gameConfigReward in rewards)
		{
			// Vitality rewards go to RecoveryVitality, the note type goes to currency, and every
			// other type becomes an item. The data is saved once after the whole batch.
			bool flag = gameConfigReward.typeId == GameConfig.getConfig().constants.TYPE_VITALITY;
			if (flag)
			{
				this.UserInfo.RecoveryVitality(gameConfigReward.value, false);
			}
			else
			{
				bool flag2 = gameConfigReward.typeId == GameConfig.getConfig().constants.TYPE_NOTE;
				if (flag2)
				{
					this.UserInfo.AddCurrency(gameConfigReward.typeId, gameConfigReward.value);
				}
				else
				{
					this.UserInfo.AddItem(gameConfigReward.typeId, gameConfigReward.value);
				}
			}
		}
		this.SaveData();
	}

	// Token: 0x0600B523 RID: 46371 RVA: 0x00793580 File Offset: 0x00791780
	public void SaveData()
	{
		// The save file is named after this object's name plus the uid.
		FileUtils.SaveProtoFile(base.name + this.UserInfo.uid, this.UserInfo.ConvertData());
	}

	// Token: 0x0600B524 RID: 46372 RVA: 0x007935BC File Offset: 0x007917BC
	public void LoadData()
	{
		UserPlayerInfo userData = FileUtils.LoadProtoFile<UserPlayerInfo>(base.name + this.lastLoginId);
		this.UserInfo = new UserInfo(userData);
		MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang = this.UserInfo.setting.language;
		this.ApplyQualityLevel();
	}

	// Token: 0x0600B525 RID: 46373 RVA: 0x007935F4 File Offset: 0x007917F4
	public UserSettingInfo GetGameSetting()
	{
		// A placeholder user with id 0 lets settings be read before login.
		bool flag = this.UserInfo == null;
		if (flag)
		{
			this.UserInfo = new UserInfo(0L);
		}
		bool flag2 = this.UserInfo.setting == null;
		if (flag2)
		{
			this.UserInfo.setting = new UserSettingInfo();
		}
		return this.UserInfo.setting;
	}

	// Token: 0x0600B526 RID: 46374 RVA: 0x00793647 File Offset: 0x00791847
	public int GetLastPlayLevel()
	{
		return this.UserInfo.lastPlayLevel;
	}

	// Token: 0x0600B527 RID: 46375 RVA: 0x00793654 File Offset: 0x00791854
	public int GetLastPlayDifflculty()
	{
		return this.UserInfo.lastPlayDifficulty;
	}

	// Token: 0x0600B528 RID: 46376 RVA: 0x00793661 File Offset: 0x00791861
	public void SetLastPlayLevel(int levelId, int difficulty)
	{
		this.UserInfo.lastPlayLevel = levelId;
		this.UserInfo.lastPlayDifficulty = difficulty;
	}

	// Token: 0x0600B529 RID: 46377 RVA: 0x0079367B File Offset: 0x0079187B
	public int GetLastSkin()
	{
		return this.UserInfo.lastSkin;
	}

	// Token: 0x0600B52A RID: 46378 RVA: 0x00793688 File Offset: 0x00791888
	public void SetLastSkin(int skinId)
	{
		this.UserInfo.lastSkin = skinId;
	}

	// Token: 0x0600B52B RID: 46379 RVA: 0x00793698 File Offset: 0x00791898
	public bool HasPassedGuide(int id)
	{
		return this.UserInfo.passedGuideIds.Contains(id);
	}

	// Token: 0x0600B52C RID: 46380 RVA: 0x007936BC File Offset: 0x007918BC
	public bool HasPassedAllGuides(params int[] ids)
	{
		List<int> list = ids.ToList<int>();
		// An empty id list returns true.
		return list.TrueForAll((int c) => this.UserInfo.passedGuideIds.Contains(c));
	}

	// Token: 0x0600B52D RID: 46381 RVA: 0x00793700 File Offset: 0x00791900
	public void SetPassedGuideId(params int[] passedIds)
	{
		List<int> list = passedIds.ToList<int>();
		list.ForEach(delegate(int c)
		{
			this.UserInfo.passedGuideIds.Add(c);
		});
	}

	// Token: 0x0600B52E RID: 46382 RVA: 0x00793734 File Offset: 0x00791934
	public void ToggleActionHint()
	{
		this.UserInfo.setting.enableActionHint = !this.UserInfo.setting.enableActionHint;
		this.SaveData();
	}

	// Token: 0x0600B52F RID: 46383 RVA: 0x00793774 File Offset: 0x00791974
	private void ApplyQualityLevel()
	{
		// Quality 0 and 1 run at 30 fps and 2 at 60. Any other value leaves the frame rate as it
		// is.
		QualitySettings.SetQualityLevel(this.UserInfo.setting.quality);
		bool flag = this.UserInfo.setting.quality == 0;
		if (flag)
		{
			Application.targetFrameRate = 30;
		}
		bool flag2 = this.UserInfo.setting.quality == 1;
		if (flag2)
		{
			Application.targetFrameRate = 30;
		}
		bool flag3 = this.UserInfo.setting.quality == 2;
		if (flag3)
		{
			Application.targetFrameRate = 60;
		}
	}

	// Token: 0x0600B530 RID: 46384 RVA: 0x00793820 File Offset: 0x00791A20
	public void ChangeQuality()
	{
		// The value cycles through 0, 1 and 2.
		this.UserInfo.setting.quality++;
		bool flag = this.UserInfo.setting.quality >= 3;
		if (flag)
		{
			this.UserInfo.setting.quality = 0;
		}
		this.ApplyQualityLevel();
		this.SaveData();
	}

	// Token: 0x0600B531 RID: 46385 RVA: 0x00793888 File Offset: 0x00791A88
	public void ChangeLanguage(string language)
	{
		this.UserInfo.setting.language = language;
		MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang = language;
		this.SaveData();
	}

	// Token: 0x04A845 RID: 43077
	public const string USER_SAVE_DATA_LAST_LOGIN_ID = "USER_SAVE_DATA_LAST_LOGIN_ID";

	// Token: 0x04A846 RID: 43078
	public const string DATA_VERSION = "DATA_VERSION";

	// Token: 0x04A847 RID: 43079
	public long lastLoginId;

	// Token: 0x04A848 RID: 43080
	public long loginTime;

	// Token: 0x04A849 RID: 43081
	private UserInfo _userInfo;

	// Token: 0x04A84A RID: 43082
	private bool isLogin;

	// Token: 0x04A84B RID: 43083
	private float vitalityTime;

	// Token: 0x04A84C RID: 43084
	private float timer;

	// Token: 0x04A84D RID: 43085
	internal int DataVersion = 100;
}
