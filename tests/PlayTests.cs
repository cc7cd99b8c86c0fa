// Issue 8: playing a level, on small levels built as input (LevelBuilder), driven by mouse input and frames.
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelBuilder;

/// <summary>
/// Plays small levels built in code with LevelBuilder's Load, Piece and Volume, then drives them
/// with ClickStart, taps, mouse presses and frame steps. It checks the runner, the road actions,
/// the hint widgets, rewards and saved progress. Piece takes a centre and a half-length along z:
/// Piece("RoadJump", 5, 5) covers z 0 to 10. JumpLevel, PlatformLevel, FlipLevel and DieAt each
/// build one level and press start, so the runner is already moving when the test goes on. Frame
/// counts assume 60 frames a second. The constructor starts the app, and Dispose fails a test on
/// any logged exception.
/// </summary>
public class PlayTests : TestHost
{
    public PlayTests() { StartApp(); }

    public override void Dispose()
    {
        // The errors are collected before base.Dispose and asserted after it, so teardown still
        // runs when the test fails.
        string[] errors = Debug.logLines.Where(l => l.StartsWith("Exception")).ToArray();
        base.Dispose();
        Assert.Empty(errors);
    }

    [Fact]
    public void LevelStartPlacesRunnerThenStartSpendsVitalityAndRuns()
    {
        // One piece centred at z 50 with half-length 50 covers z 0 to 100.
        var level = Load(b => b.Piece<NormalAction>("RoadRun", 50f, 50f));
        Assert.Equal("Level1", Game.CurrLevelInfo.sceneName);
        Assert.Equal(Game.WayPointParent, level.Road);
        Assert.Equal("Player", Runner.tag);
        // The runner waits still, just before the road, until start.
        Assert.InRange(Runner.position.z, -2.1f, -1f);
        Assert.Equal(0f, Game.RoleCtrl.MoveSpeed);
        // Level start sets gravity from GameConfig.GRAVITY.
        Assert.Equal(new Vector3(0f, -GameConfig.GRAVITY, 0f), Physics.gravity);
        int vitality = User.UserInfo.vitality;

        // Start costs 1 vitality and closes UIGameStart.
        ClickStart();
        Assert.Equal(vitality - 1, User.UserInfo.vitality);
        Assert.Null(UI.getWidgetByClass<UIGameStart>());
        float z = Runner.position.z;
        PlayerLoop.Run(60);
        // 60 frames make one second, so the runner covers about speed units, within 0.5.
        Assert.InRange(Runner.position.z - z, Game.CurrLevelInfo.speed - 0.5f, Game.CurrLevelInfo.speed + 0.5f);
        Assert.InRange(Runner.position.y, -0.01f, 0.01f);
        var sound = MonoBehaviourSingleton<UISoundHandler>.GetSingleton();
        // After one second, the music position is expected to be 1 minus musicDelay: a delay of
        // 0.3 gives about 0.7.
        Assert.InRange(sound.GetMusicTime(), 1f - (float)Game.CurrLevelInfo.musicDelay - 0.05f, 1f - (float)Game.CurrLevelInfo.musicDelay + 0.05f);
    }

    [Fact]
    public void TapOnRotatePieceTurnsOnceAndTailDrawsTheTurn()
    {
        RotateAction turn = null;
        // The turn piece covers z 2 to 18. An angle of -90 is expected to turn the runner toward
        // +x.
        Load(b => { turn = b.Piece<RotateAction>("RoadTurn", 10f, 8f); turn.angle = -90f; });
        ClickStart();
        Assert.True(RunUntil(() => Runner.position.z > 6f, 120));
        var tail = Runner.GetComponentInChildren<MeshTail>();
        Tap();
        Assert.Equal(Vector3.right, Runner.forward, new VectorNear());
        Assert.Contains(turn.gameObject, Game.RoleCtrl.RoadsPassed);
        // The turn piece is laid in the frame after the turn (a straight piece needs 2 units of run).
        Assert.Equal(Vector3.right, tail.tails.Last().transform.forward, new VectorNear());
        Assert.InRange(Vector3.Distance(tail.tails.Last().transform.position, Runner.position), 0f, 0.5f);
        // A second tap on the same piece does not turn the runner again.
        Tap();
        Assert.Equal(Vector3.right, Runner.forward, new VectorNear());
        // A right turn lays a right-turn piece, back in its pool once its time is up.
        PlayerLoop.Run(Mathf.RoundToInt(tail.tailliftTime * 60f) + 2);
        Assert.Contains(SimpleSingleton<ObjectPoolManager>.GetSingleton().poolsCount, p => p.StartsWith(tail.name + "TurnRightModel_"));
    }

    [Fact]
    public void TapOnNormalPieceTurnsLeftByNinety()
    {
        Load(b => b.Piece<NormalAction>("RoadRun", 30f, 30f));
        ClickStart();
        Assert.True(RunUntil(() => Runner.position.z > 6f, 120));
        Tap();
        // On a plain piece, a tap turns the runner left.
        Assert.Equal(Vector3.left, Runner.forward, new VectorNear());
    }

    // A jump piece at z 0..10 (its hint strip lies before it), and the landing piece at z 25..45.
    static JumpAction JumpLevel()
    {
        JumpAction jump = null;
        Load(b =>
        {
            jump = b.Piece<JumpAction>("RoadJump", 5f, 5f);
            jump.jumpTarget = b.Piece<NormalAction>("RoadLand", 35f, 10f).transform;
        });
        ClickStart();
        return jump;
    }

    [Fact]
    public void HoldForThePressTimeJumpsToTheTargetPiece()
    {
        var jump = JumpLevel();
        // isCheckTrigger becomes true when the jump piece starts watching for the hold.
        Assert.True(RunUntil(() => jump.isCheckTrigger, 120));
        Input.PressMouse(0);
        // Holds for pressTime in frames: 1/3 of a second gives 20.
        PlayerLoop.Run(Mathf.RoundToInt(jump.pressTime * 60f));
        Input.ReleaseMouse(0);
        PlayerLoop.Step();
        Assert.False(jump.isCheckTrigger);
        Assert.True(RunUntil(() => Runner.position.y > 1f, 30));
        // The runner rises, lands on the landing piece past z 27 level with it, and keeps running
        // at the level's speed.
        Assert.True(RunUntil(() => Runner.position.z > 27f, 120));
        PlayerLoop.Run(10);
        Assert.InRange(Runner.position.y, -0.05f, 0.05f);
        Assert.True(Game.RoleCtrl.enabled);
        Assert.Equal(Game.CurrLevelInfo.speed, Game.RoleCtrl.MoveSpeed);
    }

    [Fact]
    public void NoPressOrAReleaseWithoutAPressOnTheJumpPieceEndsTheRun()
    {
        var jump = JumpLevel();
        // With no press, the run stops near the end of the jump piece, at z 10 to 11, with the
        // ToDie flag set.
        Assert.True(RunUntil(() => !Game.RoleCtrl.enabled, 200));
        Assert.InRange(Runner.position.z, 10f, 11f);
        Assert.Equal(0f, Game.RoleCtrl.MoveSpeed);
        Assert.True(Game.RoleCtrl.Animator.GetBool("ToDie"));

        // A hold from before the piece, released on it, is no jump.
        jump = JumpLevel();
        Assert.True(RunUntil(() => Runner.position.z > -1.5f, 200));
        Input.PressMouse(0);
        Assert.True(RunUntil(() => jump.isCheckTrigger, 10));
        Input.ReleaseMouse(0);
        Assert.True(RunUntil(() => !Game.RoleCtrl.enabled, 120));
        Assert.InRange(Runner.position.z, 10f, 11f);
    }

    [Fact]
    public void ReleasingTooEarlyFallsShortOfTheTarget()
    {
        var jump = JumpLevel();
        Assert.True(RunUntil(() => jump.isCheckTrigger, 120));
        // A one-frame tap is far shorter than pressTime. The runner falls in the gap between z 10
        // and the landing piece at 25.
        Tap();
        Assert.True(RunUntil(() => Runner.position.y < -1f, 120));
        Assert.InRange(Runner.position.z, 10f, 25f);
    }

    // Waits for the beat the action is timing (CurWaitTime counts from the frame its check began) and taps on it.
    static void TapOnBeat(QuickPressAction action)
    {
        Assert.True(RunUntil(() => action.CurWaitTime > 0f, 120));
        // Steps CurWaitTime in frames less one and then taps: 0.5 seconds gives 29 frames.
        PlayerLoop.Run(Mathf.RoundToInt(action.CurWaitTime * 60f) - 1);
        Tap();
    }

    // A platform at z 0..20 that rises 5 units while the runner rides it, with taps 4 and 10 units in.
    static QuickPressAction PlatformLevel()
    {
        QuickPressAction lift = null;
        Load(b =>
        {
            new GameObject("RoadHint");
            lift = b.Piece<QuickPressAction>("RoadLift", 10f, 10f);
            // Records the pose the platform moves from.
            lift.SetStartInfo(lift.transform.position, lift.transform.rotation, 0f);
            lift.MoveDirect = QuickPressAction.DIRECTION.UP;
            lift.TargetPos = lift.transform.position + Vector3.up * 5f;
            // Tap points are given as distances along the piece in z.
            lift.timeArray.Add(new Vector3(0f, 0f, 4f));
            lift.timeArray.Add(new Vector3(0f, 0f, 10f));
            // A wide GameOverAction volume at y -10 catches a runner that falls.
            b.Volume<GameOverAction>("DeadZone", new Vector3(0f, -10f, 0f), new Vector3(400f, 2f, 400f));
        });
        ClickStart();
        return lift;
    }

    [Fact]
    public void TapsOnTheBeatsRideThePlatformUpAndTheHintFollows()
    {
        var lift = PlatformLevel();
        UI_ActionQuickPress hint = null;
        Assert.True(RunUntil(() => hint = UI.getWidgetByClass<UI_ActionQuickPress>(), 60));
        Transform nodes = hint.GetChildComponent<Transform>("BarGroup");
        // Three bar nodes for two tap points. Each tap on the beat removes one node and moves one
        // hint effect to the Invisible layer.
        Assert.Equal(3, nodes.childCount);
        Assert.Equal(2, lift.hintEffects.Count);
        TapOnBeat(lift);
        Assert.Equal(LayerMask.NameToLayer("Invisible"), lift.hintEffects[0].layer);
        Assert.Equal(2, nodes.childCount);
        TapOnBeat(lift);
        Assert.True(lift.IsPressSuccess);
        Assert.Equal(1, nodes.childCount);
        Assert.True(RunUntil(() => Runner.position.y > 4f, 120));
        // After both taps, the runner rides level with the raised platform.
        Assert.InRange(lift.transform.position.y - Runner.position.y, -0.01f, 0.01f);
        Assert.True(Game.RoleCtrl.enabled);
    }

    [Fact]
    public void AMissedBeatDropsTheRunnerAndTheHintClosesOnGameOver()
    {
        var lift = PlatformLevel();
        Assert.True(RunUntil(() => UI.getWidgetByClass<UI_ActionQuickPress>(), 60));
        TapOnBeat(lift);
        // The second beat is missed, which ends the check.
        Assert.True(RunUntil(() => !lift.isCheckTrigger, 60));
        // The open hint, given a press again (as UIObserver reuses it), scrolls its nodes again.
        var hint = UI.getWidgetByClass<UI_ActionQuickPress>();
        // SetInfo is called again on the widget that is already open.
        hint.SetInfo(lift);
        Transform nodes = hint.GetChildComponent<Transform>("BarGroup");
        float x = nodes.position.x;
        PlayerLoop.Step();
        Assert.True(nodes.position.x < x);
        Assert.Equal(Vector3.right, Runner.forward, new VectorNear());
        float y = Runner.position.y;
        Assert.True(RunUntil(() => !Game.RoleCtrl.enabled, 240));
        // The runner drops more than 5 units, into the dead zone.
        Assert.True(Runner.position.y < y - 5f);
        PlayerLoop.Run(2);
        // After game over, the hint widget is closed within two frames.
        Assert.Null(UI.getWidgetByClass<UI_ActionQuickPress>());
    }

    // A piece at z 0..20 that turns 90 degrees about its up axis, carrying the runner, with one tap 4 units in.
    static FlipAction FlipLevel()
    {
        FlipAction flip = null;
        Load(b =>
        {
            flip = b.Piece<FlipAction>("RoadFlip", 10f, 10f);
            flip.SetStartInfo(flip.transform.position, flip.transform.rotation, 0f);
            flip.FlipAxis = QuickPressAction.DIRECTION.UP;
            flip.TargetRotate = 90f;
            // One tap point 4 units along the piece.
            flip.timeArray.Add(new Vector3(0f, 0f, 4f));
            b.Volume<GameOverAction>("DeadZone", new Vector3(0f, -10f, 0f), new Vector3(400f, 2f, 400f));
        });
        ClickStart();
        return flip;
    }

    [Fact]
    public void ATapOnTheBeatLetsTheFlipPieceTurnTheRunner()
    {
        var flip = FlipLevel();
        // The runner is parented to the flip piece while riding it.
        Assert.True(RunUntil(() => Runner.parent == flip.transform, 120));
        TapOnBeat(flip);
        Assert.True(flip.IsPressSuccess);
        // After a successful flip the runner is unparented, the piece and runner face +x, and the
        // run goes on.
        Assert.True(RunUntil(() => Runner.parent == null, 60));
        Assert.Equal(Vector3.right, flip.transform.forward, new VectorNear());
        Assert.Equal(Vector3.right, Runner.forward, new VectorNear());
        PlayerLoop.Run(20);
        Assert.InRange(Runner.position.y, -0.05f, 0.05f);
        Assert.True(Game.RoleCtrl.enabled);
    }

    [Fact]
    public void AMissOnTheFlipPieceDropsTheRunner()
    {
        var flip = FlipLevel();
        Assert.True(RunUntil(() => Runner.parent == flip.transform, 120));
        Assert.True(RunUntil(() => Runner.parent == null, 60));
        // Without a tap, the runner still leaves the piece and falls. The piece stops part way,
        // between 1 and 89 degrees.
        Assert.False(flip.IsPressSuccess);
        Assert.True(RunUntil(() => !Game.RoleCtrl.enabled, 240));
        Assert.True(Runner.position.y < -5f);
        Assert.InRange(flip.transform.eulerAngles.y, 1f, 89f);
    }

    /// <summary>
    /// The saved record for the current level at its difficulty.
    /// </summary>
    static UserLevel Progress => User.UserInfo.GetLevel(Game.CurrLevelInfo.TypeId, (int)Game.CurrLevelInfo.curDifficulty);

    [Fact]
    public void RunningThroughAPickupAddsItsReward()
    {
        PickUpRewardAction note = null;
        Load(b =>
        {
            b.Piece<NormalAction>("RoadRun", 30f, 30f);
            note = b.Volume<PickUpRewardAction>("Note", new Vector3(0f, 0.5f, 8f), new Vector3(1f, 2f, 1f));
            note.value = 3;
        });
        ClickStart();
        Assert.Empty(Game.CurrencyGetList);
        Assert.True(RunUntil(() => Runner.position.z > 9f, 120));
        // Exactly one entry, for the note currency with value 3. Thirty more frames add none, so a
        // pickup pays only once.
        var got = Assert.Single(Game.CurrencyGetList);
        Assert.Equal(GameConfig.getConfig().constants.TYPE_NOTE, got.typeId);
        Assert.Equal(3, got.value);
        PlayerLoop.Run(30);
        Assert.Single(Game.CurrencyGetList);
    }

    [Fact]
    public void CameraShowUIAndCullingTriggersActOnEnter()
    {
        CameraAction cam = null;
        Transform camPos = null;
        Load(b =>
        {
            b.Piece<NormalAction>("RoadRun", 30f, 30f);
            camPos = new GameObject("CameraPos").transform;
            camPos.position = new Vector3(5f, 10f, 20f);
            cam = b.Volume<CameraAction>("Camera", new Vector3(0f, 0.5f, 6f), new Vector3(2f, 2f, 1f));
            cam.CameraPos = camPos;
            b.Volume<ShowUIAction>("ShowUI", new Vector3(0f, 0.5f, 10f), new Vector3(2f, 2f, 1f)).path = "UI/UI_GameMain";
            // The mask 1 << 8 leaves only layer 8.
            b.Volume<SwitchCullingLayerAction>("Culling", new Vector3(0f, 0.5f, 14f), new Vector3(2f, 2f, 1f)).CameraCulling = 1 << 8;
        });
        ClickStart();
        var follow = Camera.main.GetComponent<CameraCtrl>();
        // Follow is on at start. The camera volume turns it off, then ShowUI opens UIGameMain, the
        // culling volume sets the mask, and follow resumes with the camera at camPos and the
        // offset to the runner kept.
        Assert.True(follow.isCameraFollow);
        Assert.True(RunUntil(() => follow.CurCameraAction == cam, 60));
        Assert.False(follow.isCameraFollow);
        Assert.True(RunUntil(() => UI.getWidgetByClass<UIGameMain>(), 30));
        Assert.True(RunUntil(() => Camera.main.cullingMask == 1 << 8, 30));
        Assert.True(RunUntil(() => follow.isCameraFollow, 120));
        Assert.Equal(camPos.position, Camera.main.transform.position, new VectorNear());
        Assert.Equal(camPos.position - Runner.position, follow.Offset, new VectorNear());
    }

    [Fact]
    public void WithTheGameHelperOnTheJumpHintOpensFollowsAndClosesOnGameOver()
    {
        // The hint test needs enableActionHint on in the user's settings.
        Assert.True(User.GetGameSetting().enableActionHint);
        var jump = JumpLevel();
        UI_ActionLongPress hint = null;
        Assert.True(RunUntil(() => hint = UI.getWidgetByClass<UI_ActionLongPress>(), 90));
        // With the hint open, the jump has a holdDelegate.
        Assert.NotNull(jump.holdDelegate);
        Assert.True(RunUntil(() => jump.isCheckTrigger, 60));
        Input.PressMouse(0);
        PlayerLoop.Step();
        // A press during the check sets the hint Animator's success flag.
        Assert.True(hint.GetComponent<Animator>().GetBool("success"));
        Input.ReleaseMouse(0);
        PlayerLoop.Step();
        // Released one frame after the press, which is far short of pressTime, so the run ends;
        // the hint closes one step later.
        Assert.True(RunUntil(() => !Game.RoleCtrl.enabled, 240));
        PlayerLoop.Step();
        Assert.Null(UI.getWidgetByClass<UI_ActionLongPress>());
    }

    // The road runs to z 100; the run dies in the GameOverAction volume at deathZ.
    static void DieAt(float deathZ)
    {
        Load(b =>
        {
            b.Piece<NormalAction>("RoadRun", 50f, 50f);
            b.Volume<GameOverAction>("Death", new Vector3(0f, 0.5f, deathZ), new Vector3(2f, 2f, 1f));
        });
        ClickStart();
    }

    [Fact]
    public void DeathReportsTheMusicProgressAndTheBestIsKept()
    {
        DieAt(80f);
        var sound = MonoBehaviourSingleton<UISoundHandler>.GetSingleton();
        Assert.True(RunUntil(() => !Game.RoleCtrl.enabled, 600));
        // The music position over its total, times 100 and truncated: 12.7 gives 12.
        int percent = (int)(sound.GetMusicTime() / sound.GetMusicTotalTime() * 100f);
        Assert.InRange(percent, 5, 20);
        // Progress is not saved at the moment of death, only after the death effect and 95 more
        // frames.
        Assert.Equal(0, Progress.process);
        Assert.True(RunUntil(() => Object.FindObjectsOfType<ParticleSystem>().Any(p => p.name.StartsWith("Dead")), 30));
        PlayerLoop.Run(95);
        Assert.Equal(percent, Progress.process);
        // The dead runner is moved to the Invisible layer.
        Assert.Equal(LayerMask.NameToLayer("Invisible"), Runner.gameObject.layer);

        // An earlier death gives a lower percent and leaves the best in place.
        DieAt(20f);
        Assert.True(RunUntil(() => !Game.RoleCtrl.enabled, 600));
        PlayerLoop.Run(95);
        Assert.Equal(percent, Progress.process);
    }

    [Fact]
    public void FinishClaimsThePickedUpRewardsAndSavesThem()
    {
        Load(b =>
        {
            b.Piece<NormalAction>("RoadRun", 30f, 30f);
            b.Volume<PickUpRewardAction>("Note", new Vector3(0f, 0.5f, 6f), new Vector3(1f, 2f, 1f)).value = 5;
            // rewardType 4001 and 4002 give items, while the Note volume adds 5 notes.
            b.Volume<PickUpRewardAction>("Item1", new Vector3(0f, 0.5f, 10f), new Vector3(1f, 2f, 1f)).rewardType = 4001;
            b.Volume<PickUpRewardAction>("Item2", new Vector3(0f, 0.5f, 14f), new Vector3(1f, 2f, 1f)).rewardType = 4002;
            b.Volume<GameFinishAction>("Finish", new Vector3(0f, 0.5f, 20f), new Vector3(2f, 2f, 1f));
        });
        int notes = User.UserInfo.GetCurrency(GameConfig.getConfig().constants.TYPE_NOTE);
        ClickStart();
        Assert.True(RunUntil(() => !Game.RoleCtrl.enabled, 240));
        // The three pickups are recorded, and the level counts as 100 percent.
        Assert.Equal(3, Game.CurrencyGetList.Count);
        Assert.Equal(100, Progress.process);
        Assert.NotNull(User.UserInfo.GetItem(4001));
        Assert.NotNull(User.UserInfo.GetItem(4002));
        // 5 picked up, and the level's own 50 for a perfect clear (complete, with all its items).
        Assert.Equal(notes + 5 + 50, User.UserInfo.GetCurrency(GameConfig.getConfig().constants.TYPE_NOTE));
        // Reads back the proto file named from User.name and uid, and checks the note total was
        // saved.
        var saved = FileUtils.LoadProtoFile<hawk.UserPlayerInfo>(User.name + User.UserInfo.uid);
        Assert.Equal(notes + 55, saved.currencies.Single(c => c.typeId == GameConfig.getConfig().constants.TYPE_NOTE).value);
        Assert.Equal(0f, Game.RoleCtrl.MoveSpeed);
    }
}

/// <summary>
/// Treats two vectors as equal when they are less than 0.01 apart. GetHashCode returns 0 for every
/// vector, so hash-based comparisons always fall through to Equals.
/// </summary>
class VectorNear : System.Collections.Generic.IEqualityComparer<Vector3>
{
    public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.01f;
    public int GetHashCode(Vector3 v) => 0;
}
