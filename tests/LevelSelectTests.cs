// Issue 7: the level selector (browse, difficulty), unlocking a level with notes or trying it with an ad, and starting it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using hawk;
using static LevelBuilder;

/// <summary>
/// Checks the level selector as the menu user sees it: which level it centres on, difficulty
/// toggles, unlocking with notes or an ad, and starting a level. Each test starts the app, sets the
/// last played level and difficulty so the selector opens there, clicks children and runs three
/// frames after each click. An EventLog observer records the scene-load, unlock and pay-list
/// events, so tests can check what was requested without following it. ProfileFile rereads the
/// saved profile from disk to check what was persisted, not just what is held in memory.
/// </summary>
public class LevelSelectTests : TestHost
{
    // The events the selector sends, under the ids they arrive with.
    public class EventLog : BaseObserver
    {
        /// <summary>
        /// The events in arrival order, filtered per id by the three views below.
        /// </summary>
        public readonly List<IEvent> events = new List<IEvent>();

        private void Awake()
        {
            // The same handler is subscribed to each of the three ids and adds every event it
            // receives to the list.
            foreach (int id in new[] { ActionEventDefine.EVENT_ID_SCENE_LOAD, ActionEventDefine.EVENT_ID_UNLOCK_LEVEL, ActionEventDefine.EVENT_ID_OPEN_SHOPLIST })
                SubscribeEvent(id, e => { events.Add(e); return false; });
        }

        public int[] PayLists => events.Where(e => e.Id == ActionEventDefine.EVENT_ID_OPEN_SHOPLIST).Select(e => ((OpenPayListArg)e.Args).shoptype).ToArray();
        public string[] SceneLoads => events.Where(e => e.Id == ActionEventDefine.EVENT_ID_SCENE_LOAD).Select(e => ((SceneLoadArg)e.Args).sceneName).ToArray();
        /// <summary>
        /// Only unlock events whose args are UnLockLevelArg are counted.
        /// </summary>
        public int Unlocks => events.Count(e => e.Id == ActionEventDefine.EVENT_ID_UNLOCK_LEVEL && e.Args is UnLockLevelArg);
    }

    /// <summary>
    /// The currency id used with AddCurrency and GetCurrency for notes.
    /// </summary>
    const int NOTE = 2000;
    readonly EventLog log;

    public LevelSelectTests()
    {
        StartApp();
        log = BaseObserver.GetSingleton<EventLog>();
    }

    static UserLevel Saved(int level, int difficulty) => User.UserInfo.GetLevel(level, difficulty);

    /// <summary>
    /// The profile file is named after the user name followed by the uid.
    /// </summary>
    static UserInfo ProfileFile() => new UserInfo(FileUtils.LoadProtoFile<UserPlayerInfo>(User.name + User.UserInfo.uid));

    static UISelectScene Open(int lastLevel, int difficulty = 0)
    {
        // The selector opens on the last played level, so it is set before the widget loads. Two
        // frames lay the widget out.
        User.SetLastPlayLevel(lastLevel, difficulty);
        UISelectScene ui = UI.LoadWidget<UISelectScene>("UI/UI_SelectScene");
        PlayerLoop.Run(2);
        return ui;
    }

    /// <summary>
    /// Hides TestHost.Click and adds three frames, so the click's results are in place before the
    /// next assertion.
    /// </summary>
    new static void Click(GameObject target)
    {
        TestHost.Click(target);
        PlayerLoop.Run(3);
    }

    static void Click(IUIWidget widget, string child) => Click(widget.Child[child]);

    /// <summary>
    /// Takes the first Text with that name anywhere under root, including nested items.
    /// </summary>
    static string TextOf(Component root, string name) => root.GetComponentsInChildren<Text>().First(t => t.name == name).text;

    static string Lang(string key) => MonoBehaviourSingleton<LangProxy>.GetSingleton().getText(key);

    static string DialogText()
    {
        UIYesNo box = UI.getWidgetByClass<UIYesNo>();
        return box == null ? null : box.GetChildComponent<Text>(UIYesNo.DESC_TEXT).text;
    }

    static UIUnlockLevel OpenUnlock(UISelectScene ui, int index)
    {
        Click(ui.sceneItems[index], "LevelButton");
        UIUnlockLevel dialog = UI.getWidgetByClass<UIUnlockLevel>();
        Assert.True(dialog != null, "UI_UnlockLevel did not open");
        return dialog;
    }

    static string PlayingMusic()
    {
        // The clip name of the first sound-handler source that is playing, or null if none is.
        AudioSource source = MonoBehaviourSingleton<UISoundHandler>.GetSingleton().GetComponents<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip != null);
        return source == null ? null : source.clip.name;
    }

    [Fact]
    public void OpensOnLastPlayedLevelAndMovingToAnotherMakesItLastPlayedAndSwitchesMusic()
    {
        Saved(2, 0).process = 40;
        UISelectScene ui = Open(2);
        UIScrollRectCenter list = ui.uiScrollRectCenter;
        // Last played level 2 centres entry index 1, with the content at that entry's position.
        Assert.Equal(1, list._curCenterChildIndex);
        Assert.Equal(list._childrenPos[1], list._content.localPosition.y);
        Assert.Equal(Lang("LEVEL_2"), TextOf(ui.sceneItems[1], "Title"));
        Assert.Equal("40%", TextOf(ui.sceneItems[1], "Process"));

        Click(ui.sceneItems[0], "LevelButton");
        PlayerLoop.Run(60);
        Assert.Equal(0, list._curCenterChildIndex);
        Assert.Equal(1, User.GetLastPlayLevel());
        // Moving to a level only changes the last played level and the music. No scene is loaded.
        Assert.EndsWith("Level1", PlayingMusic());
        Assert.Empty(log.SceneLoads);
        // Level 1's items are shown as models that turn about their own up axis, 100 degrees a second.
        Transform model = UI.getWidgetByKey<ShowLevelItem>("Level1").GetLevelItem(0).GetComponentsInChildren<Transform>().First(t => t.name == "Model");
        float angle = model.localEulerAngles.y;
        PlayerLoop.Run(30);
        // At 100 degrees a second, 30 frames give about 50 degrees. DeltaAngle keeps a wrap past
        // 360 from breaking the range.
        Assert.InRange(Mathf.DeltaAngle(angle, model.localEulerAngles.y), 49f, 51f);
    }

    [Fact]
    public void FromTheMenuTapAndDragsCentreTheirLevelAndItsMusicAndTheEndSpringsBack()
    {
        UI.LoadWidget<UIMain>("UI/UI_Main", string.Empty);
        PlayerLoop.Run(3);
        UISelectScene ui = UI.getWidgetByClass<UISelectScene>();
        UIScrollRectCenter list = ui.uiScrollRectCenter;
        Click(ui.sceneItems[1], "LevelButton");
        PlayerLoop.Run(60);
        Assert.Equal(list._childrenPos[1], list._content.localPosition.y, 1);
        Assert.Equal(list.transform.position.y, ui.sceneItems[1].transform.position.y, 1);
        Assert.EndsWith("Level2", PlayingMusic());

        // One entry up: a drag moves the content 1.5 units a pixel between the ends, much less past them.
        Drag(list.gameObject, (list._childrenPos[2] - list._childrenPos[1]) / 1.5f);
        Assert.Equal(2, list._curCenterChildIndex);
        Assert.Equal(list._childrenPos[2], list._content.localPosition.y, 1);
        Assert.Equal(3, User.GetLastPlayLevel());
        Assert.EndsWith("Level3", PlayingMusic());
        Drag(list.gameObject, 200f);
        Assert.Equal(2, list._curCenterChildIndex);
        Assert.Equal(list._childrenPos[2], list._content.localPosition.y, 1);
        Assert.EndsWith("Level3", PlayingMusic());
    }

    [Fact]
    public void HardToggleSwitchesTheLevelAndAsksForEasyFirstWhenLocked()
    {
        Saved(1, 1).process = 70;
        UISelectScene ui = Open(1);
        UISelectSceneItem item = ui.sceneItems[0];

        Click(item, "Toggle_Hard");
        Assert.Equal(LevelInfo.Difficulty.Hard, ui.Levels[0].curDifficulty);
        Assert.Equal(1, User.GetLastPlayDifflculty());
        Assert.Equal("70%", TextOf(item, "Process"));
        // Hard shows the saved 70% but stays locked until Easy is complete.
        Assert.True(item.Child["image_Lock"].activeSelf);

        Click(item, "LevelButton");
        Assert.Equal(Lang("LB_NEED_COMMPLETE_EASY_MODE"), DialogText());
        // Clicking a locked Hard level only shows the ask-for-Easy dialog. No unlock dialog opens.
        Assert.Null(UI.getWidgetByClass<UIUnlockLevel>());

        Click(item, "Toggle_Easy");
        Assert.Equal(0, User.GetLastPlayDifflculty());
        Assert.False(item.Child["image_Lock"].activeSelf);
    }

    [Fact]
    public void UnlockWithNotesTakesThePriceUnlocksSavesAndStarts()
    {
        // Level 1 Hard costs 100 notes and opens for unlocking once Easy is complete.
        Saved(1, 0).process = 100;
        // A new profile holds 100 notes, as the too-few test shows, so after this the user has
        // 150. The price of 100 leaves 50.
        User.UserInfo.AddCurrency(NOTE, 50);
        UISelectScene ui = Open(1, 1);
        UIUnlockLevel dialog = OpenUnlock(ui, 0);
        Assert.Equal("100", dialog.GetChildComponent<Text>("Text_LevelPrice").text);

        Click(dialog, "Button_Right");
        Assert.Equal(1, log.Unlocks);
        Assert.Equal(50, User.UserInfo.GetCurrency(NOTE));
        Assert.True(Saved(1, 1).IsUnlock);
        // Both the unlock and the new balance are on disk, not only in memory.
        Assert.True(ProfileFile().GetLevel(1, 1).IsUnlock);
        Assert.Equal(50, ProfileFile().GetCurrency(NOTE));
        Assert.Equal(new[] { "Level1" }, log.SceneLoads);
    }

    [Fact]
    public void UnlockWithTooFewNotesAsksForTheNotesPayList()
    {
        UISelectScene ui = Open(2);
        UIUnlockLevel dialog = OpenUnlock(ui, 1);

        Click(dialog, "Button_Right");
        // Pay list 5 is requested for notes. The unlock dialog closes with nothing unlocked or
        // spent.
        Assert.Equal(new[] { 5 }, log.PayLists);
        Assert.Equal(0, log.Unlocks);
        Assert.False(Saved(2, 0).IsUnlock);
        Assert.Equal(100, User.UserInfo.GetCurrency(NOTE));
        Assert.Null(UI.getWidgetByClass<UIUnlockLevel>());
        Assert.Empty(log.SceneLoads);
    }

    [Fact]
    public void UnlockWithNotesAndNoVitalityStillUnlocksThenAsksForTheVitalityPayList()
    {
        User.UserInfo.AddCurrency(NOTE, 100);
        User.UserInfo.CostVitality(User.UserInfo.vitality);
        UISelectScene ui = Open(2);
        // With 200 notes the unlock goes through and is saved, but the start is refused and pay
        // list 4 is requested for vitality.
        Click(OpenUnlock(ui, 1), "Button_Right");

        Assert.True(ProfileFile().GetLevel(2, 0).IsUnlock);
        Assert.Equal(new[] { 4 }, log.PayLists);
        Assert.Empty(log.SceneLoads);
        Assert.Null(UI.getWidgetByClass<UIUnlockLevel>());
    }

    [Fact]
    public void TryWithAnAdFailsWithoutAnAdAndUnlocksNothing()
    {
        UISelectScene ui = Open(2);
        UIUnlockLevel dialog = OpenUnlock(ui, 1);

        Click(dialog, "Button_Left");
        // With no ad available, the failure dialog shows and the unlock dialog stays open.
        Assert.Equal(Lang("LB_AD_PLAY_FAILD"), DialogText());
        Assert.False(Saved(2, 0).IsUnlock);
        Assert.Empty(log.SceneLoads);
        Assert.True(UI.getWidgetByClass<UIUnlockLevel>() != null);
    }

    [Fact]
    public void StartingAnUnlockedLevelLoadsItsScene()
    {
        UISelectScene ui = Open(1);
        Click(ui.sceneItems[0], "LevelButton");

        Assert.Equal(new[] { "Level1" }, log.SceneLoads);
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Level1", 300), "the level scene did not load");
        // The level the manager starts is the same object as the selector's entry.
        Assert.Same(ui.Levels[0], MonoBehaviourSingleton<LevelManager>.GetSingleton().GetCurStartLevel());
    }

    [Fact]
    public void StartingWithNoVitalityAsksForTheVitalityPayList()
    {
        // With no vitality, starting an unlocked level requests pay list 4 and loads no scene.
        User.UserInfo.CostVitality(User.UserInfo.vitality);
        UISelectScene ui = Open(1);
        Click(ui.sceneItems[0], "LevelButton");

        Assert.Equal(new[] { 4 }, log.PayLists);
        Assert.Empty(log.SceneLoads);
    }

    [Fact]
    public void ComingSoonEntryIsNeverStarted()
    {
        UISelectScene ui = Open(3);
        // Entry index 2 hides its difficulty toggles, and its button neither loads a scene nor
        // opens the unlock dialog.
        Assert.Equal(2, ui.uiScrollRectCenter._curCenterChildIndex);
        Assert.False(ui.sceneItems[2].Child["switchToggles"].activeSelf);
        Click(ui.sceneItems[2], "LevelButton");

        Assert.Empty(log.SceneLoads);
        Assert.Null(UI.getWidgetByClass<UIUnlockLevel>());
    }
}
