// Issue 14: the path editor, on the PathEditor scene's objects built as input, driven by keys, buttons and frames.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using Xunit;
using static LevelBuilder;

/// <summary>
/// Loads the PathEditor scene through the game's scene-load event. On each load it builds the named
/// objects the editor looks for, plus a cursor that moves itself along its +z at Speed units a
/// second. It then drives the editor with keys, its UI buttons and frame steps. The constructor
/// waits for PathGenerator.instance and gives the editor a music clip, so each test starts from an
/// idle editor. loads records every scene loaded, which the reset and test-play tests count. Pieces
/// are read through GetRoadItems, and RoadItemDic holds each piece's recorded position and music
/// time. Dispose fails a test on a logged exception, except one thrown in JumpAction.Start.
/// </summary>
public class PathEditorTests : TestHost
{
    const float Speed = 15f;
    /// <summary>
    /// Filled by the sceneLoaded handler; the constructor's own load is its first entry.
    /// </summary>
    readonly List<string> loads = new List<string>();

    public PathEditorTests()
    {
        StartApp();
        // BuildScene runs on every PathEditor load, so a reload from ResetBtn also gets fresh
        // objects.
        SceneManager.sceneLoaded += (scene, mode) => { loads.Add(scene.name); if (scene.name == "PathEditor") BuildScene(); };
        new SceneLoadArg("PathEditor").SendEvent();
        Assert.True(RunUntil(() => PathGenerator.instance, 60));
        // The clip is set by hand, so the editor has music to play and to take times from.
        Editor.sourceMusic.clip = Resources.Load<AudioClip>("Music/PathSong");
        PlayerLoop.Step();
    }

    public override void Dispose()
    {
        // JumpAction.Start reads jumpTarget before the editor lays the landing piece (an action's fault, left to its issue).
        string[] errors = Debug.logLines.Where(l => l.StartsWith("Exception") && !l.Contains("at JumpAction.Start()")).ToArray();
        base.Dispose();
        Assert.Empty(errors);
    }

    static PathGenerator Editor => PathGenerator.instance;
    static Transform Cursor => Editor.RoadCursor.transform;

    // What the scene holds: the camera, the named roots the editor finds, a cursor that runs along its +z, and the editor's view.
    static void BuildScene()
    {
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("PathInfo");
        new GameObject("CameraPath");
        new GameObject("RoadHint").transform.SetParent(new GameObject("RoadPaths").transform);
        var cursor = new GameObject("RoadCursor").AddComponent<AutoMoveAndRotate>();
        // At 60 frames a second this is 0.25 units a frame, which the position checks rely on.
        cursor.moveUnitsPerSecond.value = new Vector3(0f, 0f, Speed);
        Object.Instantiate(Resources.Load<GameObject>("UI/UI_PathEditor"));
    }

    static void Key(KeyCode key)
    {
        // The key is held for exactly one frame, so the editor sees a single press.
        Input.PressKey(key);
        PlayerLoop.Step();
        Input.ReleaseKey(key);
    }

    static void Click(string button)
    {
        var go = Editor.GetComponent<UI_PathEditor>().Child[button];
        // The tests treat a click on a hidden button as a failure, so each click also checks the
        // button bar's state.
        Assert.True(go.activeSelf, button + " is hidden");
        TestHost.Click(go);
    }

    /// <summary>
    /// Asserts that the piece's PlayerAction is exactly T, and returns it.
    /// </summary>
    static T Action<T>(Transform piece) where T : PlayerAction => Assert.IsType<T>(piece.GetComponent<PlayerAction>());

    [Fact]
    public void RecordLaysEachPieceAtTheCursorAndEndsWithFinish()
    {
        var at = new List<Vector3>();
        // Lay presses a key and records the cursor position just after it, where that piece is
        // expected to be keyed.
        void Lay(KeyCode key) { Key(key); at.Add(Cursor.position); }
        // V starts recording. D then turns right and A turns back.
        Key(KeyCode.V);
        PlayerLoop.Run(30);
        Lay(KeyCode.D);
        PlayerLoop.Run(30);
        Lay(KeyCode.A);
        PlayerLoop.Run(30);
        // Space is held for one step plus 19 frames, which is 20 frames. The second Space press
        // lays the jump's landing piece.
        Input.PressKey(KeyCode.Space);
        PlayerLoop.Step();
        at.Add(Cursor.position);
        PlayerLoop.Run(19);
        Input.ReleaseKey(KeyCode.Space);
        PlayerLoop.Run(20);
        Lay(KeyCode.Space);
        PlayerLoop.Run(30);
        // S starts a platform and a second S adds a tap point. W lifts the cursor to the height
        // where the platform ends.
        Lay(KeyCode.S);
        PlayerLoop.Run(10);
        Key(KeyCode.S);
        PlayerLoop.Run(10);
        Key(KeyCode.W);
        float liftedY = Cursor.position.y;
        PlayerLoop.Run(30);
        // H, a second H and W make a flip piece.
        Lay(KeyCode.H);
        PlayerLoop.Run(10);
        Key(KeyCode.H);
        Key(KeyCode.W);
        PlayerLoop.Run(30);
        // B ends the recording with the finish piece and stops the music.
        Lay(KeyCode.B);
        PlayerLoop.Run(10);

        var items = Editor.GetRoadItems();
        Assert.Equal(new[] { "NormalAction", "RotateAction", "NormalAction", "RotateAction", "NormalAction", "JumpAction", "NormalAction",
            "QuickPressAction", "NormalAction", "FlipAction", "NormalAction", "GameFinishAction" }, items.Select(t => t.GetComponent<PlayerAction>().GetType().Name));
        // The cursor runs 0.25 a frame: the first turn is 31 frames after V.
        Assert.Equal(new Vector3(0f, 0f, 7.75f), at[0], new VectorNear());
        // Matches each keyed piece to its at entry: indices 1, 3, 5, 6, 7, 9 and 11 are the two
        // turns, the jump, its landing, the platform, the flip and the finish.
        var keyed = new[] { 1, 3, 5, 6, 7, 9, 11 }.Select(i => Editor.RoadItemDic[items[i]].position);
        Assert.Equal(at, keyed, new VectorNear());
        Assert.Equal(at[0], items[1].position, new VectorNear());
        Assert.Equal(90f, Action<RotateAction>(items[1]).angle);
        Assert.Equal(Vector3.right, items[1].forward, new VectorNear());
        Assert.Equal(-90f, Action<RotateAction>(items[3]).angle);
        Assert.Equal(Vector3.forward, items[3].forward, new VectorNear());
        // A straight piece follows a turn once the cursor is 2 past it.
        Assert.InRange(Vector3.Distance(Editor.RoadItemDic[items[2]].position, at[0]), 2f, 2.26f);

        var jump = Action<JumpAction>(items[5]);
        // 20 held frames at 60 a second, compared to 3 decimal places.
        Assert.Equal(20f / 60f, jump.pressTime, 3);
        Assert.Same(items[6], jump.jumpTarget);

        var tap = Action<QuickPressAction>(items[7]);
        Assert.Equal(Vector3.up, tap.TargetDirect, new VectorNear());
        // Tap points become distances along the piece; the platform waits at its start height and rises to where W left it.
        Assert.Equal(new[] { 0f, 2.75f }, tap.timeArray.Select(p => (float)System.Math.Round(p.z, 2)));
        Assert.Equal(at[4].y, items[7].position.y, 3);
        Assert.Equal(liftedY, tap.TargetPos.y, 3);
        Assert.True(liftedY > 2f);

        var flip = Action<FlipAction>(items[9]);
        Assert.Equal(-90f, flip.TargetRotate);
        Assert.Equal(QuickPressAction.DIRECTION.UP, flip.FlipAxis);
        Assert.Equal(Vector3.forward, items[9].forward, new VectorNear());
        Assert.Equal(Vector3.left, items[10].forward, new VectorNear());

        Assert.Equal(at[6], items[11].position, new VectorNear());
        Assert.Equal(at[6], Cursor.position, new VectorNear());
        Assert.False(Editor.sourceMusic.isPlaying);
        // The first piece ends 1 short of the cursor a frame before the turn and reaches back past the run-up start at z -60.
        Assert.Equal(at[0].z - 0.25f - 1f, items[0].position.z + items[0].localScale.z, 3);
        Assert.True(items[0].position.z - items[0].localScale.z < -60f);
        // Two camera nodes a piece and one when the flip starts; their times add up to the music time.
        var nodes = Editor.CameraPath.GetComponentsInChildren<MRCameraNode>();
        // 12 pieces give 25 nodes.
        Assert.Equal(2 * items.Count + 1, nodes.Length);
        Assert.Equal(Editor.sourceMusic.time, nodes.Sum(n => n.pathInfo.musicTime), 3);
    }

    [Fact]
    public void StepBackAndForwardWhilePausedThenResume()
    {
        // StartBtn starts playing and recording, as V does.
        Click("StartBtn");
        PlayerLoop.Step();
        PlayerLoop.Run(30);
        Key(KeyCode.D);
        Vector3 turn = Cursor.position;
        PlayerLoop.Run(30);
        // Index 2 is the straight piece laid after the turn.
        var straight = Editor.GetRoadItems()[2];
        Click("PauseBtn");
        Vector3 paused = Cursor.position;
        var ui = Editor.GetComponent<UI_PathEditor>();
        // While paused, only Start, Forward and Backward show; Pause and Stop are hidden.
        Assert.Equal(new[] { true, true, true, false, false }, new[] { "StartBtn", "ForwardBtn", "BackwardBtn", "PauseBtn", "StopBtn" }.Select(b => ui.Child[b].activeSelf));
        PlayerLoop.Run(10);
        // While paused, frames do not move the cursor.
        Assert.Equal(paused, Cursor.position);

        Click("BackwardBtn");
        PlayerLoop.Run(15);
        // Back to the end of the turn piece (2 long), heading right; the straight piece after it is hidden.
        Assert.Equal(turn + Vector3.right, Cursor.position, new VectorNear());
        Assert.Equal(Vector3.right, Cursor.forward, new VectorNear());
        Assert.False(straight.gameObject.activeSelf);
        // Forward returns to the point where the pause began and shows the straight piece again.
        Click("ForwardBtn");
        PlayerLoop.Run(15);
        Assert.Equal(paused, Cursor.position, new VectorNear());
        Assert.True(straight.gameObject.activeSelf);
        Click("BackwardBtn");
        PlayerLoop.Run(15);
        Assert.Equal(turn + Vector3.right, Cursor.position, new VectorNear());

        var turnPiece = Editor.GetRoadItems()[1];
        // Starting from a rewound point resumes the music at the turn piece's music time.
        Click("StartBtn");
        Assert.Equal(Editor.RoadItemDic[turnPiece].musicTime, Editor.sourceMusic.time);
        Assert.True(Editor.sourceMusic.isPlaying);
        PlayerLoop.Run(10);
        // The hidden piece is gone and a new straight piece is laid 2 past the turn.
        Assert.False(straight);
        var items = Editor.GetRoadItems();
        Assert.Equal(3, items.Count);
        Assert.Equal(turn + 2f * Vector3.right, Editor.RoadItemDic[items[2]].position, new VectorNear());
        // The cursor started 1 past the turn and moved 10 frames × 0.25 = 2.5, which puts it 3.5
        // past.
        Assert.Equal(turn + 3.5f * Vector3.right, Cursor.position, new VectorNear());
    }

    [Fact]
    public void RestartAndTestPlayLoadTheirScenes()
    {
        var first = Editor;
        Key(KeyCode.V);
        PlayerLoop.Run(10);
        // ResetBtn reloads PathEditor as the second entry in loads. The old editor is destroyed,
        // and the new one has a single piece and has not started.
        Click("ResetBtn");
        Assert.True(RunUntil(() => loads.Count == 2, 60));
        PlayerLoop.Step();
        Assert.False(first);
        Assert.Equal("PathEditor", SceneManager.GetActiveScene().name);
        Assert.Single(Editor.GetRoadItems());
        Assert.False(Editor.IsStart);

        // TestPlayBtn loads TestPlay as the third scene.
        Click("TestPlayBtn");
        Assert.True(RunUntil(() => loads.Count == 3, 60));
        Assert.Equal(new[] { "PathEditor", "PathEditor", "TestPlay" }, loads);
        Assert.Equal("TestPlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AScenesCursorHeadingAlongXStretchesTheFirstPieceBackAlongX()
    {
        // Handlers run in the order they were added, so this one runs after the constructor's
        // BuildScene and turns the fresh cursor to face +x.
        SceneManager.sceneLoaded += (scene, mode) => GameObject.Find("RoadCursor").transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        Click("ResetBtn");
        Assert.True(RunUntil(() => loads.Count == 2, 60));
        PlayerLoop.Step();
        Key(KeyCode.V);
        PlayerLoop.Run(30);
        Key(KeyCode.B);
        var first = Editor.GetRoadItems()[0];
        Assert.Equal(Vector3.right, first.forward, new VectorNear());
        // The first piece heads along +x and stays at z 0. It is 1 wide and reaches back past x
        // -60, as in the +z case.
        Assert.Equal(0f, first.position.z, 3);
        Assert.Equal(1f, first.localScale.x);
        Assert.True(first.position.x - first.localScale.z < -60f);
    }

    [Fact]
    public void VKeyResumesAPausedRecording()
    {
        Key(KeyCode.V);
        PlayerLoop.Run(10);
        // A second V pauses, and the cursor stays put while paused.
        Key(KeyCode.V);
        Assert.True(Editor.IsPause);
        Vector3 paused = Cursor.position;
        PlayerLoop.Run(10);
        Assert.Equal(paused, Cursor.position);
        // A third V resumes both recording and music.
        Key(KeyCode.V);
        Assert.False(Editor.IsPause);
        Assert.True(Editor.sourceMusic.isPlaying);
        PlayerLoop.Run(4);
        // Four frames at 0.25 give the 1 unit; the frame of the V press adds no movement.
        Assert.Equal(paused.z + 1f, Cursor.position.z, 3);
    }

    [Fact]
    public void SecondStopAddsNothing()
    {
        Key(KeyCode.V);
        PlayerLoop.Run(30);
        Key(KeyCode.S);
        PlayerLoop.Run(10);
        Key(KeyCode.S);
        Key(KeyCode.W);
        PlayerLoop.Run(10);
        Key(KeyCode.B);
        var items = Editor.GetRoadItems();
        var tap = Action<QuickPressAction>(items[1]);
        var distances = tap.timeArray.ToArray();
        float firstLength = items[0].localScale.z;
        // A second B after the finish leaves the pieces, the tap distances and the first piece's
        // length as they were.
        Key(KeyCode.B);
        Assert.Equal(items, Editor.GetRoadItems());
        Assert.Equal(distances, tap.timeArray);
        Assert.Equal(firstLength, items[0].localScale.z);
    }
}
