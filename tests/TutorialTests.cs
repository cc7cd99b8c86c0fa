// Issue 12: the first-play tutorial, guides, the in-game logo and the auto-player.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static LevelBuilder;

/// <summary>
/// Each test starts the app, and Dispose also fails the test if any log line starting with
/// Exception was written.
/// </summary>
public class TutorialTests : TestHost
{
    public TutorialTests() { StartApp(); }

    public override void Dispose()
    {
        // Collects the errors before the base cleanup and asserts after it, so the cleanup still
        // runs when exceptions were logged.
        string[] errors = Debug.logLines.Where(l => l.StartsWith("Exception")).ToArray();
        base.Dispose();
        Assert.Empty(errors);
    }

    [Fact]
    public void AutoPlayerTurnsJumpsAndFinishesTheLevel()
    {
        Debug.SetDebugBuild(true);
        // With a debug build, the Debugger's ToggleOpenAI and the scene's AIEnabledInScene are
        // both used before the runner is checked for an AIPlayer.
        MonoBehaviourSingleton<hawk.Debugger>.GetSingleton().ToggleOpenAI();
        Load(b =>
        {
            new GameObject("Scene").AddComponent<AIEnabledInScene>();
            // Pieces take a centre z and a half-length: this straight runs from z 0 to 7, and the
            // 90-degree turn piece from z 7 to 9.
            b.Piece<NormalAction>("RoadRun", 3.5f, 3.5f);
            b.Piece<RotateAction>("RoadTurn", 8f, 1f).angle = 90f;
            // Along +x the road runs from x 1 to 21, the jump piece from 21 to 31 and the landing
            // road from 45 to 65, so the jump must cross the gap from 31 to 45.
            East(b.Piece<NormalAction>("RoadEast", 0f, 10f), 11f);
            var jump = East(b.Piece<JumpAction>("RoadJump", 0f, 5f), 26f);
            // Sets the jump's press time and makes the landing road its target.
            jump.pressTime = 0.5f;
            jump.jumpTarget = East(b.Piece<NormalAction>("RoadLand", 0f, 10f), 55f).transform;
            // The finish volume sits at x 60 on the landing road.
            b.Volume<GameFinishAction>("Finish", new Vector3(60f, 0.5f, 8f), new Vector3(1f, 2f, 2f));
        });
        Assert.NotNull(Runner.GetComponent<AIPlayer>());
        ClickStart();
        // A player's tap on a straight piece would turn left; the auto-player ignores it.
        Assert.True(RunUntil(() => Runner.position.z > 1f, 60));
        Tap();
        // The runner still faces +z after the tap.
        Assert.Equal(Vector3.forward, Runner.forward, new VectorNear());
        // The runner turns to +x with z between 7.5 and 8.5, around the line z 8 on which the east
        // pieces lie.
        Assert.True(RunUntil(() => Runner.forward.x > 0.99f, 120));
        Assert.InRange(Runner.position.z, 7.5f, 8.5f);
        // The runner rises above y 2 over the gap, then runs until RoleCtrl is switched off at the
        // finish, between x 59 and 61.
        Assert.True(RunUntil(() => Runner.position.y > 2f, 180));
        Assert.True(RunUntil(() => !Game.RoleCtrl.enabled, 240));
        Assert.InRange(Runner.position.x, 59f, 61f);
        // Finishing records 100 progress for the level at the difficulty played.
        Assert.Equal(100, User.UserInfo.GetLevel(Game.CurrLevelInfo.TypeId, (int)Game.CurrLevelInfo.curDifficulty).process);
    }

    static UITutorialFirstEnter OpenLevelPage()
    {
        // Returns the first-play tutorial if the menu opened one, or null once it has been passed.
        UI.LoadWidget<UIMain>("UI/UI_Main", string.Empty);
        PlayerLoop.Run(3);
        return UI.getWidgetByClass<UITutorialFirstEnter>();
    }

    [Fact]
    public void FirstPlayShowsTheTutorialPagesWithLoopingDemosOnce()
    {
        UITutorialFirstEnter tutorial = OpenLevelPage();
        Assert.NotNull(tutorial);
        // Ends the open clip by message, and the page's demo then runs.
        tutorial.SendMessage("AnimateFinish");
        Transform page = tutorial.Child["TutorialPage1"].transform, role = page.Find("Role");
        Assert.False(tutorial.Child["TutorialPage2"].activeSelf);
        Assert.Equal("Tap the screen", tutorial.GetChildComponent<Text>("HintText").text);
        // Stores the demo role's start pose for checking the restart.
        Vector3 start = role.position;
        // The demo starts by itself, turns right at the turn piece and stops at the end of the road.
        Assert.True(RunUntil(() => role.forward.x > 0.99f, 90));
        // The turn happens within 0.5 of the z of RoadTurn_1.
        Assert.InRange(role.position.z, page.Find("RoadTurn_1").position.z - 0.5f, page.Find("RoadTurn_1").position.z + 0.5f);
        // At the end of the road the role loses its RoleCtrl, with x past 9.
        Assert.True(RunUntil(() => role.GetComponent<RoleCtrl>() == null, 60));
        Assert.True(role.position.x > 9f);
        // Restarted from its first pose.
        Assert.True(RunUntil(() => role.GetComponent<RoleCtrl>() && role.GetComponent<RoleCtrl>().MoveSpeed > 0, 90));
        // The role is back to facing +z, within 0.5 of the start z, and it turns again.
        Assert.Equal(Vector3.forward, role.forward, new VectorNear());
        Assert.InRange(role.position.z - start.z, 0f, 0.5f);
        Assert.True(RunUntil(() => role.forward.x > 0.99f, 90));

        // The first NextBtn tap hides page 1 and shows page 2; the second goes to page 3.
        Button next = tutorial.GetChildComponent<Button>("NextBtn");
        Click(next.gameObject);
        Assert.False(page.gameObject.activeSelf);
        Assert.True(tutorial.Child["TutorialPage2"].activeSelf);
        Click(next.gameObject);
        // The last page's demo jumps the gap to the landing piece.
        Transform jumper = tutorial.Child["TutorialPage3"].transform.Find("Role");
        // The page 3 role rises above y 3, passes z 26 and comes back to within 0.05 of ground
        // level.
        Assert.True(RunUntil(() => jumper.position.y > 3f, 120));
        Assert.True(RunUntil(() => jumper.position.z > 26f, 60));
        Assert.InRange(jumper.position.y, -0.05f, 0.05f);
        // On the last page NextBtn reads Off and the guide is not yet passed. Tapping it closes
        // the tutorial and records GUIDE_FIRST_HINT.
        Assert.Equal("Off", next.GetComponentInChildren<Text>().text);
        Assert.False(User.HasPassedGuide(GuideManager.GUIDE_FIRST_HINT));
        Click(next.gameObject);
        PlayerLoop.Run(2);
        Assert.Null(UI.getWidgetByClass<UITutorialFirstEnter>());
        Assert.True(User.HasPassedGuide(GuideManager.GUIDE_FIRST_HINT));

        // Kept after quitting and starting again.
        QuitAndStartAgain();
        // With the guide saved as passed, the menu opens no tutorial after a restart.
        Assert.Null(OpenLevelPage());
    }

    [Fact]
    public void GuideHintLiftsItsTargetAndATapPutsItBackAndPassesTheGuide()
    {
        // A horizontal layout panel with a first child, so Target sits at sibling index 1.
        var panel = new GameObject("Panel", typeof(RectTransform));
        var layout = panel.AddComponent<HorizontalLayoutGroup>();
        new GameObject("Before", typeof(RectTransform)).transform.SetParent(panel.transform);
        var target = new GameObject("Target", typeof(RectTransform));
        target.transform.SetParent(panel.transform);
        int clicks = 0;
        // Counts the button's own clicks, to check that the tap reaches it exactly once.
        target.AddComponent<Button>().onClick.AddListener(() => clicks++);
        // Opens GUIDE_HINT_ID on the target, then allows up to ten frames for UITutorial and two
        // more to lay it out.
        MonoBehaviourSingleton<GuideManager>.GetSingleton().OpenGuideHint(target, GuideManager.GUIDE_HINT_ID, Vector2.zero, true);
        UITutorial hint = null;
        Assert.True(RunUntil(() => hint = UI.getWidgetByClass<UITutorial>(), 10));
        PlayerLoop.Run(2);
        // While the hint shows, the target sits under the hint's background and the panel's layout
        // group is off; a hand image is among the background's children.
        Assert.Same(hint.bgImg.transform, target.transform.parent);
        Assert.False(layout.enabled);
        Assert.Equal("Show hints", hint.hintText.text);
        Assert.Contains(hint.bgImg.GetComponentsInChildren<RectTransform>(), t => t.name.StartsWith(UITutorial.handImg));

        // One tap closes the hint. The target returns to its panel at index 1, the layout group is
        // enabled again, the button gets one click and the guide is recorded as passed.
        Click(target);
        PlayerLoop.Run(2);
        Assert.Null(UI.getWidgetByClass<UITutorial>());
        Assert.Same(panel.transform, target.transform.parent);
        Assert.Equal(1, target.transform.GetSiblingIndex());
        Assert.True(layout.enabled);
        Assert.Equal(1, clicks);
        Assert.True(User.HasPassedGuide(GuideManager.GUIDE_HINT_ID));
    }

    // A target with nothing clickable is passed by a press and a release both inside it, not by two halves.
    [Fact]
    public void GuideHintOnAPlainTargetPassesOnlyOnAWholeClickInsideIt()
    {
        // The target has no Button, so only the pointer's press and release positions can pass the
        // hint.
        var target = new GameObject("Target", typeof(RectTransform));
        target.transform.SetParent(new GameObject("Panel", typeof(RectTransform)).transform);
        MonoBehaviourSingleton<GuideManager>.GetSingleton().OpenGuideHint(target, GuideManager.GUIDE_HINT_ID);
        Assert.True(RunUntil(() => UI.getWidgetByClass<UITutorial>(), 10));
        PlayerLoop.Run(2);
        // The screen point of the target, and a point 500 pixels to its right.
        Vector3 inside = UI.camera.WorldToScreenPoint(target.transform.position), outside = inside + new Vector3(500f, 0f, 0f);
        // Pressing inside and releasing outside, and then the reverse, leaves the hint open.
        foreach (Vector3[] click in new[] { new[] { inside, outside }, new[] { outside, inside } })
        {
            Input.SetMousePosition(click[0]);
            Input.PressMouse(0);
            PlayerLoop.Step();
            Input.SetMousePosition(click[1]);
            Input.ReleaseMouse(0);
            PlayerLoop.Run(2);
            Assert.NotNull(UI.getWidgetByClass<UITutorial>());
        }
        // The pointer was last set inside, so this press and release both land inside and close
        // the hint.
        Input.PressMouse(0);
        PlayerLoop.Step();
        Input.ReleaseMouse(0);
        PlayerLoop.Run(2);
        Assert.Null(UI.getWidgetByClass<UITutorial>());
    }

    [Fact]
    public void HintGuideWaitsForLevelOneAndEveryGuideStopsOncePassed()
    {
        var guides = MonoBehaviourSingleton<GuideManager>.GetSingleton();
        // The operation guide can start from the beginning, but the hint guide cannot.
        Assert.True(guides.IsStartGuide(GuideManager.GUIDE_OPERATION_ID));
        Assert.False(guides.IsStartGuide(GuideManager.GUIDE_HINT_ID));
        // Clearing level 1 on Hard does not start the hint guide; clearing it on Easy does.
        User.UserInfo.GetLevel(1, (int)LevelInfo.Difficulty.Hard).UpdateInfo(1, 100, (int)LevelInfo.Difficulty.Hard);
        Assert.False(guides.IsStartGuide(GuideManager.GUIDE_HINT_ID));
        User.UserInfo.GetLevel(1, (int)LevelInfo.Difficulty.Easy).UpdateInfo(1, 100, (int)LevelInfo.Difficulty.Easy);
        Assert.True(guides.IsStartGuide(GuideManager.GUIDE_HINT_ID));
        // Once both ids are recorded as passed, neither guide starts.
        User.SetPassedGuideId(GuideManager.GUIDE_OPERATION_ID, GuideManager.GUIDE_HINT_ID);
        Assert.False(guides.IsStartGuide(GuideManager.GUIDE_OPERATION_ID));
        Assert.False(guides.IsStartGuide(GuideManager.GUIDE_HINT_ID));
    }

    // Guide road pieces that take no input: a release guide from z 0 to 20, a PASS piece to z 60, death at z 40.
    static void GuideLevel(LevelBuilder b)
    {
        // Centre 10 and half-length 10 give z 0 to 20; this is a PRESSUP guide with its hint
        // shown.
        var release = b.Piece<GuideAction>("GuideRelease", 10f, 10f);
        release.guideType = GuideType.PRESSUP;
        release.isHint = true;
        // Centre 40 and half-length 20 give z 20 to 60.
        b.Piece<GuideAction>("GuidePass", 40f, 20f).guideType = GuideType.PASS;
        // The death volume crosses the road at z 40, inside the PASS piece.
        b.Volume<GameOverAction>("Death", new Vector3(0f, 0.5f, 40f), new Vector3(2f, 2f, 1f));
    }

    [Fact]
    public void GuidePiecePausesTheRunUntilTheAskedReleaseAndPassingTheRunEndsTheGuide()
    {
        Load(GuideLevel);
        ClickStart();
        UIGuideOperation guide = null;
        // Up to 600 frames for the runner to reach the guide. The run then pauses at time scale 0,
        // and the hint asks for a release.
        Assert.True(RunUntil(() => guide = UI.getWidgetByClass<UIGuideOperation>(), 600));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Release", guide.GetChildComponent<Text>("Text_Hint").text);
        // Pressing alone does not resume: after 30 frames the runner has not moved and the guide
        // is still open.
        float z = Runner.position.z;
        Input.PressMouse(0);
        PlayerLoop.Run(30);
        Assert.Equal(z, Runner.position.z);
        Assert.NotNull(UI.getWidgetByClass<UIGuideOperation>());
        // Releasing resumes the run at time scale 1 and closes the guide.
        Input.ReleaseMouse(0);
        PlayerLoop.Run(2);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(UI.getWidgetByClass<UIGuideOperation>());

        // The run ends at the death volume, and the operation guide is then recorded as passed.
        Assert.True(RunUntil(() => UI.getWidgetByClass<UIGameOver>(), 900));
        Assert.True(User.HasPassedGuide(GuideManager.GUIDE_OPERATION_ID));

        // In a second run after the guide was passed, no guide opens before z 30 and no guide
        // action is recorded as passed.
        Load(GuideLevel);
        ClickStart();
        Assert.True(RunUntil(() => Runner.position.z > 30f, 600));
        Assert.Null(UI.getWidgetByClass<UIGuideOperation>());
        Assert.Empty(Game.PassedGuideActions);
    }

    [Fact]
    public void GuidePieceWithItsHintOffShowsNothingButStillResumesOnTheAskedRelease()
    {
        Load(GuideLevel);
        // Turns off the hint of the release piece before the run starts.
        Object.FindObjectsOfType<GuideAction>().First(a => a.isHint).isHint = false;
        ClickStart();
        UIGuideOperation guide = null;
        Assert.True(RunUntil(() => guide = UI.getWidgetByClass<UIGuideOperation>(), 600));
        Assert.Equal(0f, Time.timeScale);
        // The guide still opens and pauses the run without being visible, and a press followed by
        // a release resumes it.
        Assert.False(guide.GetVisible());
        Input.PressMouse(0);
        PlayerLoop.Step();
        Input.ReleaseMouse(0);
        PlayerLoop.Run(2);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(UI.getWidgetByClass<UIGuideOperation>());
    }

    [Fact]
    public void ShowUIActionOpensTheLogoWhichHidesTheHudAndClosesAfterItsTime()
    {
        Debug.SetDebugBuild(true);
        Load(b =>
        {
            // A straight road from z 0 to 200 with a ShowUIAction volume at z 6 whose path is the
            // in-game logo.
            b.Piece<NormalAction>("RoadRun", 100f, 100f);
            b.Volume<ShowUIAction>("Logo", new Vector3(0f, 0.5f, 6f), new Vector3(2f, 2f, 1f)).path = ResourceDef.UI_LOGO_IN_GAME;
        });
        UIGameMain hud = UI.getWidgetByClass<UIGameMain>();
        Assert.NotNull(hud);
        ClickStart();
        UILogoInGame logo = null;
        Assert.True(RunUntil(() => logo = UI.getWidgetByClass<UILogoInGame>(), 60));
        Assert.True(logo.Child.ContainsKey("Image_Logo"));
        // While the logo shows, the HUD is either inactive or fully transparent.
        Assert.False(hud.gameObject.activeSelf && hud.GetComponent<CanvasGroup>().alpha > 0f);
        // Ends the logo's open clip, after which it stays for logoStayTime seconds: 10 frames
        // before that time it is still open, and 10 frames after it is gone with the HUD back at
        // full alpha.
        logo.SendMessage("AnimateFinish");
        PlayerLoop.Run((int)(logo.logoStayTime * 60f) - 10);
        Assert.NotNull(UI.getWidgetByClass<UILogoInGame>());
        PlayerLoop.Run(20);
        Assert.Null(UI.getWidgetByClass<UILogoInGame>());
        Assert.True(hud.gameObject.activeSelf && hud.GetComponent<CanvasGroup>().alpha == 1f);
    }

    // Lays a piece along +x at z 8, centred at x.
    static T East<T>(T piece, float x) where T : Component
    {
        // The piece is centred at (x, 0, 8); z 8 is the centre of the turn piece.
        piece.transform.position = new Vector3(x, 0f, 8f);
        // A 90-degree yaw points the piece's forward axis along +x.
        piece.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        return piece;
    }
}
