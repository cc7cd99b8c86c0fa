// Issue 4: the game config, the language table and the player profile, through GameUser, LevelManager and LangProxy.
using System.IO;
using hawk;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks that a player's profile, the level list and the language table are built from the game
/// config, written to disk and read back. Each test logs in through the GameUser singleton. Some
/// then destroy it, or rewrite its save file, and log in again so the new observer has to load the
/// profile from disk. Vitality recovery and the infinite-vitality timer are driven by calling
/// FixedUpdate in loops, and the expected values are worked out from a 300 s recovery period at 60
/// steps per second.
/// </summary>
public class ProfileTests : TestHost
{
    /// <summary>
    /// Currency id that the tests read and add to; a new profile is expected to hold 100 of it.
    /// </summary>
    const int NOTE = 2000;

    /// <summary>
    /// xUnit builds a new instance for each test, so the global plugin is registered on the engine
    /// before every test.
    /// </summary>
    public ProfileTests()
    {
        ScriptableSingleton<GameEngine>.GetSingleton().RegisterPlugin<IGlobalPlugin>();
    }

    static GameUser FirstLogin()
    {
        // With no save yet, Login creates the new profile that the first test checks.
        GameUser user = BaseObserver.GetSingleton<GameUser>();
        user.Login();
        return user;
    }

    // Ends the session as the app's exit does (OnDestroy saves) and logs in again.
    static GameUser Restart(GameUser user)
    {
        Object.DestroyImmediate(user.gameObject);
        // The language proxy is destroyed as well, so the next login must rebuild it and read the
        // saved language back from the profile.
        Object.DestroyImmediate(MonoBehaviourSingleton<LangProxy>.GetSingleton().gameObject);
        GameUser next = BaseObserver.GetSingleton<GameUser>();
        // The old observer must really be gone; otherwise GetSingleton would return the same
        // object and nothing would be reloaded from disk.
        Assert.NotSame(user, next);
        next.Login();
        return next;
    }

    // Closes the app (OnDestroy saves), then rewrites the save as if that was secondsAgo.
    static void SetOffline(GameUser user, long secondsAgo, int vitality)
    {
        // The save file is named by the object's name plus the uid, so it is read before the
        // object is destroyed.
        string file = user.name + user.UserInfo.uid;
        Object.DestroyImmediate(user.gameObject);
        // Loaded after the destroy, so it sees what OnDestroy just wrote.
        UserPlayerInfo data = FileUtils.LoadProtoFile<UserPlayerInfo>(file);
        data.vitality = vitality;
        // lastExitTime is in milliseconds, so secondsAgo is scaled by 1000: 1000 s back becomes
        // now minus 1,000,000.
        data.lastExitTime = GameUtil.currentMilliseconds() - secondsAgo * 1000L;
        FileUtils.SaveProtoFile(file, data);
    }

    [Fact]
    public void FirstStartCreatesTheUserAndSavesIt()
    {
        GameUser user = FirstLogin();
        UserInfo info = user.UserInfo;

        Assert.Equal(100, info.GetCurrency(NOTE));
        Assert.NotNull(info.GetItem(3001));
        Assert.Equal(3001, user.GetLastSkin());
        // There are two entries per configured level, sub-index 0 and 1, and only the first
        // level's sub-index 0 starts unlocked.
        Assert.Equal(2 * MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels.Count, info.levelList.Count);
        Assert.True(info.GetLevel(1, 0).IsUnlock);
        Assert.False(info.GetLevel(1, 1).IsUnlock);
        Assert.False(info.GetLevel(2, 0).IsUnlock);
        // The last login id is kept in prefs as text, and "0" is returned when the key is absent.
        Assert.Equal(info.uid.ToString(), PlayerPrefs.GetString(GameUser.USER_SAVE_DATA_LAST_LOGIN_ID, "0"));
        Assert.True(File.Exists(Path.Combine(PersistentPath, "GameUser" + info.uid)));
    }

    [Fact]
    public void NextStartLoadsTheSameProfileAndLanguage()
    {
        GameUser user = FirstLogin();
        long uid = user.UserInfo.uid;
        // Each change touches a different part of the save: currency, items, level unlock, level
        // progress, purchases, quality and language, and all of them must survive the restart.
        user.UserInfo.AddCurrency(NOTE, 50);
        user.UserInfo.AddItem(4001, 1);
        user.UserInfo.GetLevel(2, 0).UnlockLevel(true);
        user.UserInfo.GetLevel(1, 0).UpdateInfo(1, 80, 0);
        user.UserInfo.AddBuyItem(1, 102);
        user.ChangeQuality();
        user.ChangeLanguage("chinese");

        GameUser next = Restart(user);
        UserInfo info = next.UserInfo;

        Assert.Equal(uid, info.uid);
        // 100 at the start plus 50 added.
        Assert.Equal(150, info.GetCurrency(NOTE));
        Assert.Equal(1, info.GetItem(4001).itemNum);
        Assert.True(info.GetLevel(2, 0).IsUnlock);
        Assert.Equal(80, info.GetLevel(1, 0).process);
        Assert.True(info.IsAlreadyBuy(1, 102));
        // One ChangeQuality from the default 1 gives 2.
        Assert.Equal(2, info.setting.quality);
        Assert.Equal("chinese", MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang);
    }

    [Fact]
    public void OfflineTimeRecoversVitalityPerRecoveryTime()
    {
        GameUser user = FirstLogin();
        // 1000 s offline at 300 s per point gives three points (2 to 5) and 100 s into the next
        // period, which leaves 200 s to go.
        SetOffline(user, 3 * 300 + 100, 2);

        // No Restart here: SetOffline already destroyed the profile, so this creates a fresh
        // observer that reads the rewritten file.
        GameUser next = BaseObserver.GetSingleton<GameUser>();
        next.Login();

        Assert.Equal(5, next.UserInfo.vitality);
        Assert.Equal(200, next.getVitalityTime());
    }

    [Fact]
    public void OfflineRecoveryStopsAtMaxVitality()
    {
        GameUser user = FirstLogin();
        // A full day offline from 1 would overshoot, so vitality is clamped at the maximum and the
        // timer reads 0.
        SetOffline(user, 24 * 3600, 1);

        GameUser next = BaseObserver.GetSingleton<GameUser>();
        next.Login();

        Assert.Equal(GameConfig.getConfig().constants.MAX_VITALITY, next.UserInfo.vitality);
        Assert.Equal(0, next.getVitalityTime());
    }

    [Fact]
    public void RunningRecoversOneVitalityPerRecoveryTime()
    {
        GameUser user = FirstLogin();
        user.UserInfo.CostVitality(2);
        int start = user.UserInfo.vitality;
        // One 300 s recovery period at 60 fixed steps per second.
        int steps = 300 * 60;

        // Ten steps short of the period nothing changes; twenty more steps cross it and add
        // exactly one point.
        for (int i = 0; i < steps - 10; i++) user.FixedUpdate();
        Assert.Equal(start, user.UserInfo.vitality);
        for (int i = 0; i < 20; i++) user.FixedUpdate();
        Assert.Equal(start + 1, user.UserInfo.vitality);
    }

    [Fact]
    public void InfiniteVitalityTopsUpCountsDownAndEnds()
    {
        GameUser user = FirstLogin();
        user.UserInfo.vitality = 0;

        // Buying 2 hours fills vitality to the maximum and sets the timer in milliseconds:
        // 2*3600*1000 = 7,200,000.
        new BuyInfinityVitalityArg(2).SendEvent();

        Assert.Equal(user.UserInfo.MaxVitality, user.UserInfo.vitality);
        Assert.Equal(2 * 3600 * 1000L, user.getInfinityTime());
        // 605 steps are about 10.08 s at 60 per second, but the expected timer is exactly 10 s
        // lower, so the 5 extra steps do not show in it.
        for (int i = 0; i < 10 * 60 + 5; i++) user.FixedUpdate();
        Assert.Equal((2 * 3600 - 10) * 1000L, user.getInfinityTime());
        // While infinite vitality is active, spending leaves vitality at the maximum.
        user.UserInfo.CostVitality(1);
        Assert.Equal(user.UserInfo.MaxVitality, user.UserInfo.vitality);

        // With 2000 ms left, 180 steps cover 3 s, so the timer runs out and the next cost lowers
        // vitality again.
        user.UserInfo.infinityVitalityTime = 2000;
        for (int i = 0; i < 3 * 60; i++) user.FixedUpdate();
        Assert.False(user.HaveInfinityVitality());
        user.UserInfo.CostVitality(1);
        Assert.Equal(user.UserInfo.MaxVitality - 1, user.UserInfo.vitality);
    }

    [Fact]
    public void LevelsComeFromTheConfigAndUnlockFollowsTheUser()
    {
        GameUser user = FirstLogin();
        LevelManager levels = MonoBehaviourSingleton<LevelManager>.GetSingleton();

        // Levels keep the config's order: type ids 1, 2, 3.
        Assert.Equal(new[] { 1, 2, 3 }, levels.Levels.ConvertAll(l => l.TypeId));
        Assert.Equal("Level2", levels.GetLevel(2).sceneName);
        Assert.True(levels.IsLevelUnlock(levels.GetLevel(1)));
        Assert.False(levels.IsLevelUnlock(levels.GetLevel(2)));

        user.UserInfo.AddCurrency(NOTE, 200);
        // A price of 200 against the 300 held (100 + 200) leaves 100, and only sub-index 0 of
        // level 2 unlocks.
        new UnLockLevelArg(2, 0, 200).SendEvent();

        Assert.True(levels.IsLevelUnlock(2, 0));
        Assert.False(levels.IsLevelUnlock(2, 1));
        Assert.Equal(100, user.UserInfo.GetCurrency(NOTE));
    }

    [Fact]
    public void InitOthersLoadsTheLanguageTableAndTheShop()
    {
        MonoBehaviourSingleton<GameConfig>.GetSingleton().InitOthers();
        LangProxy lang = MonoBehaviourSingleton<LangProxy>.GetSingleton();

        Assert.True(LangProxy.isInited);
        Assert.Equal(new[] { "english", "chinese" }, lang.getAllKey());
        // The key is followed by a placeholder name and its value, so "p" is replaced by "21%" in
        // the English line.
        Assert.Equal("21% more to beat your best", lang.getText("BTN_CONTINUEHINT", "p", "21%"));
        Assert.Equal("OK", lang.getText("LB_YES", null));
        // Text that is not a key comes back unchanged.
        Assert.Equal("plain text", lang.getText("plain text"));
        Assert.False(lang.IsLangKey("plain text"));

        // Setting currentLang switches lookups at once, with no further init.
        lang.currentLang = "chinese";
        Assert.Equal("确定", lang.getText("LB_YES"));
        Assert.Equal("再前进21%即可破纪录", lang.getText("BTN_CONTINUEHINT", "p", "21%"));

        ShopManager shop = BaseObserver.GetSingleton<ShopManager>();
        Assert.Equal(GameConfig.getConfig().skins.Count, shop.Skins.Count);
        Assert.Equal(3, shop.getGoodsByShopType(4).Count);
    }

}
