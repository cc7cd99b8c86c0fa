// From the loading screen to the main menu, as the program joins them: AppMain, UILoading, the word filter from
// the data bundle, ads and purchases as stand-ins, the scene-load event.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the app from the splash through loading into the main menu and checks what loading leaves
/// behind: the menu and its level page, the top-bar values, the log lines from the data bundle,
/// analytics, ads and purchases, and the scene-load events. Each test calls StartSplash and then
/// steps with RunUntilInRealTime until a condition holds or its limit runs out, so the limits bound
/// real waits such as the failed manifest download. Menu() looks the UIMain widget up on every call
/// instead of keeping it, because a return to Main builds a new one. The last tests take the data
/// bundle away, or drive the bundle manager alone.
/// </summary>
public class LoadingTests : TestHost
{
    static UIMain Menu()
    {
        // The tests read a null result as the menu not being open yet.
        return MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UIMain>();
    }

    [Fact]
    public void StartReachesTheMainMenuOnTheLevelPageWithTheProfileInTheTopBar()
    {
        StartSplash();
        // The limit has to cover the whole loading screen, so this first wait is much longer than
        // the later ones.
        Assert.True(RunUntilInRealTime(() => Menu() != null && SceneManager.GetActiveScene().name == "Main", 3000));
        // The level page and the top-bar items come after the menu, so a second wait follows. The
        // test expects exactly 2 UIUserItem, the two items read at the end.
        Assert.True(RunUntilInRealTime(() => Menu().GetComponentInChildren<UISelectScene>() != null && Menu().GetComponentsInChildren<UIUserItem>().Length == 2, 120));
        // Two more frames run before the log and the texts are read.
        PlayerLoop.Run(2);

        // The lines are joined into one string so that Contains can match a substring anywhere in
        // the log.
        string log = string.Join("\n", Debug.logLines);
        Assert.Contains("LoadAsset:TextAsset:data:keyWords", log);
        Assert.Contains("[Analytics] Login", log);
        Assert.Contains("[AD] ad init", log);
        Assert.Contains("[IAP] purchase init", log);
        // The loading screen no longer exists once the menu is up.
        Assert.Null(Object.FindObjectOfType<UILoading>());

        UserInfo user = BaseObserver.GetSingleton<GameUser>().UserInfo;
        UIUserItem[] items = Menu().GetComponentsInChildren<UIUserItem>();
        // The item with showType 体力 shows current/max vitality: 5 and 10 would read "5/10".
        Assert.Equal(user.vitality + "/" + user.MaxVitality, items.First(i => i.showType == UserInfo.ITEM_TYPE.体力).valueTxt.text);
        // The 音符 item shows the TYPE_NOTE currency as a plain number.
        Assert.Equal(user.GetCurrency(GameConfig.getConfig().constants.TYPE_NOTE).ToString(), items.First(i => i.showType == UserInfo.ITEM_TYPE.音符).valueTxt.text);
    }

    // The item models a level entry shows, slot by slot.
    static string[] ItemModels(UISelectSceneItem item)
    {
        // From each ShowLevelItem group, takes slots 0 to 2 by index, drops the hidden slots, and
        // collects in order the names of the models under the visible ones.
        return item.GetComponentsInChildren<ShowLevelItem>().SelectMany(group => new[] { 0, 1, 2 }.Select(group.GetLevelItem))
            .Where(slot => slot.gameObject.activeSelf).SelectMany(slot => slot.Cast<Transform>()).Select(model => model.name).ToArray();
    }

    [Fact]
    public void AfterLoadingEachWidgetIsListedOnceAndLevelOneShowsOnlyItsChosenDifficultysItems()
    {
        StartSplash();
        Assert.True(RunUntilInRealTime(() => Menu() != null && Menu().GetComponentInChildren<UISelectScene>() != null, 3000));
        PlayerLoop.Run(2);
        // Distinct keeps the order, so the two arrays differ only if a widget was listed twice
        // while loading.
        string[] widgets = MonoBehaviourSingleton<UISystem>.GetSingleton().WidgetList.Select(w => w.Name).ToArray();
        Assert.Equal(widgets.Distinct(), widgets);
        UISelectSceneItem level1 = Menu().GetComponentInChildren<UISelectScene>().sceneItems[0];
        Assert.Equal(new[] { "Item4001(Clone)", "Item4002(Clone)" }, ItemModels(level1));

        // Toggle_Hard swaps level 1 to its hard models. The three frames let the entry rebuild
        // them.
        Click(level1.Child["Toggle_Hard"]);
        PlayerLoop.Run(3);
        Assert.Equal(new[] { "Item4003(Clone)" }, ItemModels(level1));
        // Going back to easy restores the first set, so a toggle replaces the models and does not
        // add to them.
        Click(level1.Child["Toggle_Easy"]);
        PlayerLoop.Run(3);
        Assert.Equal(new[] { "Item4001(Clone)", "Item4002(Clone)" }, ItemModels(level1));
    }

    [Fact]
    public void LoadingWaitsTenSecondsForTheStoreAndShowsTheFailedAd()
    {
        StartSplash();
        Assert.True(RunUntilInRealTime(() => Menu() != null, 3000));

        // The store has not initialised when the menu opens. Time.time above 10 shows that loading
        // spent at least ten seconds of game time before going on without it.
        Assert.False(BaseObserver.GetSingleton<IAPObserver>().IsInitialized());
        Assert.True(Time.time > 10f);
        // A purchase sent now logs a warning that names the sku. It also opens UIYesNo, whose
        // description is the LB_AD_PLAY_FAILD text.
        new SimpleEventArgs("sku").SendEvent(EVENTTYPE.PURCHASE);
        Assert.Contains("Warning: [IAP] purchase failed, store not initialised: sku", Debug.logLines);
        UIYesNo dialog = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UIYesNo>();
        Assert.NotNull(dialog);
        Assert.Equal(MonoBehaviourSingleton<LangProxy>.GetSingleton().getText("LB_AD_PLAY_FAILD"), dialog.GetChildComponent<Text>(UIYesNo.DESC_TEXT).text);
    }

    [Fact]
    public void StartingALevelClosesTheMenuAndReturningOpensAFreshOne()
    {
        StartSplash();
        Assert.True(RunUntilInRealTime(() => Menu() != null && SceneManager.GetActiveScene().name == "Main", 3000));
        UIMain menu = Menu();
        int loads = 0;
        // Only loads of Main are counted. The first Main load happened before this handler was
        // added, so only the return trip counts.
        SceneManager.sceneLoaded += (scene, mode) => loads += scene.name == "Main" ? 1 : 0;
        // A set checkpoint is expected to be cleared on the way back to the menu.
        MonoBehaviourSingleton<LevelManager>.GetSingleton().LastCheckPoint = new CheckPointInfo();

        // The first entry's LevelButton loads Level1, and no IUIWidget survives there.
        Click(menu.GetComponentInChildren<UISelectScene>().sceneItems[0].Child["LevelButton"]);
        Assert.True(RunUntilInRealTime(() => SceneManager.GetActiveScene().name == "Level1", 300));
        Assert.Empty(Object.FindObjectsOfType<IUIWidget>());

        // The new menu reads this when it builds: a first argument of 2 is expected to centre its
        // level page on child index 1.
        BaseObserver.GetSingleton<GameUser>().SetLastPlayLevel(2, 0);
        // Sending a SceneLoadArg as an event makes the game load Main.
        new SceneLoadArg("Main").SendEvent();
        Assert.True(RunUntilInRealTime(() => Menu() != null, 30));
        PlayerLoop.Run(2);

        Assert.Equal(1, loads);
        // The menu is a new UIMain, not the one kept from before the level.
        Assert.NotSame(menu, Menu());
        Assert.Equal(1, Menu().GetComponentInChildren<UISelectScene>().uiScrollRectCenter._curCenterChildIndex);
        Assert.Null(MonoBehaviourSingleton<LevelManager>.GetSingleton().LastCheckPoint);
    }

    [Fact]
    public void WordFilterFromTheDataBundleMasksListedWordsAndPassesCleanText()
    {
        StartSplash();
        // isInited is static and becomes true once the keyword list from the bundle has been read.
        Assert.True(RunUntilInRealTime(() => SensitiveWordFilter.isInited, 600));
        SensitiveWordFilter filter = MonoBehaviourSingleton<SensitiveWordFilter>.GetSingleton();

        // A listed word is replaced by one asterisk per letter, and the rest of the text is kept.
        Assert.True(filter.CheckSenstiveWord("you Shit, go", out string masked));
        Assert.Equal("you ****, go", masked);
        // ContainSenstiveWord only reports a match. CheckSenstiveWord also returns the text
        // through out, unchanged when nothing matches.
        Assert.True(filter.ContainSenstiveWord("不要赌博"));
        Assert.False(filter.CheckSenstiveWord("hello runner", out string clean));
        Assert.Equal("hello runner", clean);
    }

    [Fact]
    public void WithoutTheDataBundleTheFilterNeverInitialisesAndLoadingWaits()
    {
        // Resets the application paths so that the data bundle cannot be opened from them, as the
        // logged archive error below confirms.
        Application.SetPaths(PersistentPath, Path.Combine(RepoRoot, "Assets"), PersistentPath);
        StartSplash();
        // The bundle is opened once the manifest download has failed, which takes real time.
        Assert.True(RunUntilInRealTime(() => Debug.logLines.Any(l => l.Contains("Unable to open archive file")), 5000));
        // False means the limit ran out with the filter still not initialised.
        Assert.False(RunUntilInRealTime(() => SensitiveWordFilter.isInited, 300));

        // Without the filter, loading never gets as far as loading the user, and UILoading stays
        // open.
        Assert.Null(BaseObserver.GetSingleton<GameUser>().UserInfo);
        Assert.NotNull(Object.FindObjectOfType<UILoading>());
    }

    [Fact]
    public void ManifestDownloadFailsOnTheClosedPortAndBundlesStillLoadFromDisk()
    {
        // Drives the bundle manager alone, without the splash or the rest of loading.
        renrivel.NBAssetBundleManager manager = renrivel.NBAssetBundleManager.GetSingleton();
        manager.PreprocessData("1");
        // The download path is a loopback address, here the closed port that LocalServer's module
        // initializer set up.
        Assert.StartsWith("http://127.0.0.1:", renrivel.NBAssetBundleManager.DOWNLOAD_SERVER_PATH);
        Assert.True(RunUntilInRealTime(() => manager.ManagerStatus == renrivel.NBAssetBundleManager.Status.Completed, 600));

        // The manifest stays null after the failed download. Yet the status still reaches
        // Completed and assets load from the bundle on disk, while an unknown asset name gives
        // null.
        Assert.Null(manager.AssetBundleManifestObject);
        Assert.Contains("赌博", manager.LoadAsset<TextAsset>("data", "keyWords").text);
        Assert.Null(manager.LoadAsset<TextAsset>("data", "noSuchAsset"));
    }
}
