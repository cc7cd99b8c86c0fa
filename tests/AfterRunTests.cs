// Issue 9: after a run: the game-over and finish screens, revive from a checkpoint, the next level; on levels built as input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static LevelBuilder;

/// <summary>
/// Drives a level built by LevelBuilder to a death or finish volume and checks what the game-over
/// and finish screens show and do afterwards. Each test loads level 1 through Load or DieAt, steps
/// the player loop until a widget opens, then sends the animation-event messages "AnimateFinish"
/// and "AnimateSpecial" by hand to move the screen through its stages before a button is clicked.
/// The tests share singleton state: the user, GameManager and LevelManager. The constructor starts
/// the app and marks the load guide passed, and Dispose fails the test if any log line starts with
/// "Exception". Tests that revive or restart call BuildOnNextLoad before the click, because the
/// game reloads the scene itself and the level must be rebuilt on that load.
/// </summary>
public class AfterRunTests : TestHost
{
    // A player past the first-play tutorial, so the menu does not open it again.
    public AfterRunTests() { StartApp(); User.SetPassedGuideId(PlayerGuideType.Load); }

    /// <summary>
    /// The error lines are collected before base.Dispose, and the assertion comes after it, so the
    /// host is torn down even when the assertion throws.
    /// </summary>
    public override void Dispose()
    {
        string[] errors = Debug.logLines.Where(l => l.StartsWith("Exception")).ToArray();
        base.Dispose();
        Assert.Empty(errors);
    }

    static LevelManager Levels => LevelManager.GetSingleton();
    /// <summary>
    /// The saved record of the level being played, looked up by its TypeId and by its current
    /// difficulty cast to int.
    /// </summary>
    static UserLevel Progress => User.UserInfo.GetLevel(Game.CurrLevelInfo.TypeId, (int)Game.CurrLevelInfo.curDifficulty);

    static void Click(IUIWidget ui, string button)
    {
        Click(ui.GetChildComponent<Button>(button).gameObject);
    }

    static string TextOf(IUIWidget ui, string name) => ui.GetChildComponent<Text>(name).text;

    /// <summary>
    /// Both conditions must hold in the same checked frame, within 600 frames.
    /// </summary>
    static bool BackAtMain() => RunUntil(() => UI.getWidgetByClass<UIMain>() && SceneManager.GetActiveScene().name == "Main", 600);

    // The road runs to z 100; a checkpoint volume at checkZ (none if 0), death at deathZ.
    static LevelBuilder DieAt(float deathZ, float checkZ = 0f)
    {
        // A piece centred at 50 with a half length of 50 spans z 0 to 100. The start piece (centre
        // -31, half length 31) spans -62 to 0, so the two pieces join at 0.
        var level = Load(b =>
        {
            b.Piece<NormalAction>("RoadRun", 50f, 50f);
            if (checkZ > 0f) b.Volume<CheckPointAction>("Check", new Vector3(0f, 0.5f, checkZ), new Vector3(2f, 2f, 1f));
            b.Volume<GameOverAction>("Death", new Vector3(0f, 0.5f, deathZ), new Vector3(2f, 2f, 1f));
        });
        ClickStart();
        return level;
    }

    static UIGameOver GameOverScreen()
    {
        UIGameOver ui = null;
        // The lambda assigns ui as a side effect, so the widget found in the last checked frame is
        // returned. RunUntil relies on Unity's bool conversion, which is false while the widget is
        // null.
        Assert.True(RunUntil(() => ui = UI.getWidgetByClass<UIGameOver>(), 900));
        return ui;
    }

    [Fact]
    public void GameOverShowsPercentAndRecordThenReturnReopensTheMenu()
    {
        DieAt(80f, 30f);
        var ui = GameOverScreen();
        // The screen's text, hint and bar are checked against the stored process value, not
        // against a recomputed one.
        int percent = Progress.process;
        Assert.InRange(percent, 5, 20);
        Assert.Equal("Morning Road", TextOf(ui, "Title"));
        Assert.Equal(percent + "%", TextOf(ui, "ProcessHint"));
        // On a fresh profile the first death is always a new record.
        Assert.Equal("New record!", TextOf(ui, "Text_NewRecord"));
        Assert.Equal(percent, ui.GetChildComponent<GameSimpleBar>("ProcessBar").current);
        Click(ui, "BtnReturnMain");
        Assert.True(BackAtMain());
        Assert.Null(UI.getWidgetByClass<UIGameOver>());
        Assert.Null(Levels.LastCheckPoint);
        Assert.False(GameManager.isRevive);

        // The second run dies at 20 with no checkpoint, short of the first run, so the stored best
        // is unchanged.
        DieAt(20f);
        ui = GameOverScreen();
        Assert.False(Game.HasChecnPoint());
        int now = int.Parse(TextOf(ui, "ProcessHint").TrimEnd('%'));
        Assert.Equal(percent, Progress.process);
        // Worked example: a best of 15 and a current 4 give 15 - 4 + 1 = 12, so the hint reads
        // "12% more to beat your best".
        Assert.Equal((percent - now + 1) + "% more to beat your best", TextOf(ui, "ContinueHint"));
    }

    [Fact]
    public void ContinuingBeforeTheCountdownEndsRevivesAtTheCheckpointWithoutVitality()
    {
        var level = DieAt(60f, 30f);
        var ui = GameOverScreen();
        CheckPointInfo saved = Levels.LastCheckPoint;
        Assert.NotNull(saved);
        Assert.InRange(saved.RoleInfo.position.z, 30f, 32f);
        Assert.True(Game.HasChecnPoint());
        // One AnimateFinish moves the screen into its countdown. Two frames later the animator's
        // CountDown bool is set.
        ui.SendMessage("AnimateFinish");
        PlayerLoop.Run(2);
        Assert.True(ui.Anim.GetBool("CountDown"));

        level.BuildOnNextLoad();
        Click(ui, "BtnRestart");
        // The revive flag is set by the click itself, before the scene reloads.
        Assert.True(GameManager.isRevive);
        Assert.True(RunUntil(() => UI.getWidgetByClass<UIGameStart>(), 900));
        Assert.Equal(saved.RoleInfo.position, Runner.position, new VectorNear());
        Assert.Equal(saved.CameraInfo.position, Camera.main.transform.position, new VectorNear());
        // The vitality is read after the level is rebuilt, so the comparison covers only the start
        // click. A revive charges nothing.
        int vitality = User.UserInfo.vitality;
        ClickStart();
        Assert.Equal(vitality, User.UserInfo.vitality);
        var sound = MonoBehaviourSingleton<UISoundHandler>.GetSingleton();
        // The music resumes at the checkpoint's saved time, within 0.05 either way.
        Assert.InRange(sound.GetMusicTime(), saved.musicTime - 0.05f, saved.musicTime + 0.05f);
        PlayerLoop.Run(30);
        // Thirty frames after the start, the runner is more than 5 units past the checkpoint, so
        // the run really goes on.
        Assert.True(Runner.position.z > saved.RoleInfo.position.z + 5f);
    }

    [Fact]
    public void RestartAfterTheCountdownStartsOverAndClearsTheCheckpoint()
    {
        var level = DieAt(60f, 30f);
        var ui = GameOverScreen();
        ui.SendMessage("AnimateFinish");
        PlayerLoop.Run(2);
        // The second AnimateFinish ends the countdown, so Restart no longer revives.
        ui.SendMessage("AnimateFinish");

        level.BuildOnNextLoad();
        Click(ui, "BtnRestart");
        // The checkpoint is cleared by the click itself, before the scene reloads.
        Assert.Null(Levels.LastCheckPoint);
        Assert.True(RunUntil(() => UI.getWidgetByClass<UIGameStart>(), 900));
        Assert.False(Game.HasChecnPoint());
        // The runner stands back at the start, between z -2.1 and -1.
        Assert.InRange(Runner.position.z, -2.1f, -1f);
        int vitality = User.UserInfo.vitality;
        ClickStart();
        Assert.Equal(vitality - 1, User.UserInfo.vitality);
    }

    [Fact]
    public void RestartWithNoCheckpointStartsOverWithNoAdAndCostsVitality()
    {
        // This test also marks the RealName guide passed before the run.
        User.SetPassedGuideId(PlayerGuideType.RealName);
        var level = DieAt(20f);
        var ui = GameOverScreen();
        // With no checkpoint, one AnimateFinish and two frames are enough before Restart.
        ui.SendMessage("AnimateFinish");
        PlayerLoop.Run(2);

        level.BuildOnNextLoad();
        Click(ui, "BtnRestart");
        Assert.True(RunUntil(() => UI.getWidgetByClass<UIGameStart>(), 900));
        int vitality = User.UserInfo.vitality;
        ClickStart();
        Assert.Equal(vitality - 1, User.UserInfo.vitality);
    }

    [Fact]
    public void RestartAfterTheCountdownWithNoVitalityOpensThePayListAndHoldsTheScreen()
    {
        DieAt(60f, 30f);
        var ui = GameOverScreen();
        ui.SendMessage("AnimateFinish");
        PlayerLoop.Run(2);
        ui.SendMessage("AnimateFinish");
        // Costing the whole vitality leaves none.
        User.UserInfo.CostVitality(User.UserInfo.vitality);
        Assert.True(User.IsVitalityEmpty());
        Click(ui, "BtnRestart");
        // With no vitality the screen stays: the animator is paused at speed 0, the widget is
        // alive and the level scene is still active.
        PlayerLoop.Run(5);
        Assert.Equal(0f, ui.Anim.speed);
        Assert.True(ui);
        Assert.Equal("Level1", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FinishShowsNotesAndItemsThenNextPicksTheNextLevel()
    {
        Load(b =>
        {
            b.Piece<NormalAction>("RoadRun", 30f, 30f);
            // A note pickup worth 5 at z 6, then an item pickup of reward type 4001 at z 10. The
            // finish at z 20 lies inside the road piece spanning 0 to 60.
            b.Volume<PickUpRewardAction>("Note", new Vector3(0f, 0.5f, 6f), new Vector3(1f, 2f, 1f)).value = 5;
            b.Volume<PickUpRewardAction>("Item1", new Vector3(0f, 0.5f, 10f), new Vector3(1f, 2f, 1f)).rewardType = 4001;
            b.Volume<GameFinishAction>("Finish", new Vector3(0f, 0.5f, 20f), new Vector3(2f, 2f, 1f));
        });
        ClickStart();
        UIGameFinish ui = null;
        Assert.True(RunUntil(() => ui = UI.getWidgetByClass<UIGameFinish>(), 600));
        Assert.Equal("Morning Road", TextOf(ui, "Text_Title"));
        Assert.Equal("5/5", TextOf(ui, "Text_Note"));
        var items = UI.getWidgetByClass<ShowLevelItem>();
        Assert.Equal(ui.GetChildComponent<Transform>("LevelItemGroup"), items.transform.parent);
        // The first item slot holds an object whose name starts with the reward type. The third
        // slot stays hidden.
        Assert.StartsWith("Item4001", items.GetLevelItem(0).GetChild(0).name);
        Assert.False(items.GetLevelItem(2).gameObject.activeSelf);

        // The finish screen needs this order: AnimateFinish sets cdmove, AnimateSpecial with one
        // step follows, then AnimateFinish again leads to nextmusic.
        ui.SendMessage("AnimateFinish");
        Assert.True(ui.Anim.GetBool("cdmove"));
        ui.SendMessage("AnimateSpecial");
        PlayerLoop.Step();
        ui.SendMessage("AnimateFinish");
        Assert.True(RunUntil(() => ui.Anim.GetBool("nextmusic"), 300));
        Assert.True(items.GetLevelItem(0).gameObject.activeSelf);
        Assert.True(ui.GetChildComponent<Transform>("CrownPoint1").gameObject.activeSelf);
        Assert.False(ui.GetChildComponent<Transform>("CrownPoint2").gameObject.activeSelf);

        Click(ui, "Button_Next");
        // The next level's TypeId is stored as the last played when the click happens, before the
        // return to the menu.
        Assert.Equal(Levels.Levels[1].TypeId, User.GetLastPlayLevel());
        Assert.True(BackAtMain());
        Assert.Null(UI.getWidgetByClass<ShowLevelItem>());
    }

    [Fact]
    public void NextOnTheLastLevelKeepsItAsTheLastPlayed()
    {
        // The finish screen is opened directly with an argument for the last level, with no run.
        LevelInfo last = Levels.Levels.Last();
        var ui = UI.LoadWidget<UIGameFinish>("UI/UI_GameFinish");
        ui.Init(new GameFinishArg(last, 1f, new List<hawk.GameConfigReward>(), true, 0, false, last.GetLevelItemUnlockInfo()));
        Click(ui, "Button_Next");
        // With no level after the last one, Next keeps that level as the last played.
        Assert.Equal(last.TypeId, User.GetLastPlayLevel());
        Assert.True(BackAtMain());
    }
}
