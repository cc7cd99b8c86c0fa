// Test host: what the example does for a run, for one test at a time (the engine stand-in is global state).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestHost : IDisposable
{
    public static readonly string RepoRoot = FindRoot();
    protected readonly string PersistentPath;

    protected TestHost()
    {
        PlayerLoop.Reset();
        FreshStatics();
        PersistentPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(PersistentPath);
        Application.SetPaths(PersistentPath, Path.Combine(RepoRoot, "Assets"), Path.Combine(RepoRoot, "Assets", "StreamingAssets"));
    }

    public virtual void Dispose()
    {
        PlayerLoop.Reset();
        try { Directory.Delete(PersistentPath, true); } catch (IOException) { }
    }

    // A tap on a UI object, through the stand-in's pointer events.
    public static void Click(GameObject target)
    {
        Assert.True(ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler));
    }

    // A finger drag on a scroll list, dy screen pixels upwards, then the list settles on the nearest entry.
    protected static void Drag(GameObject list, float dy)
    {
        var data = new PointerEventData(EventSystem.current);
        Input.SetMousePosition(new Vector3(540f, 960f, 0f));
        ExecuteEvents.Execute(list, data, ExecuteEvents.beginDragHandler);
        Input.SetMousePosition(new Vector3(540f, 960f + dy, 0f));
        ExecuteEvents.Execute(list, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(list, data, ExecuteEvents.endDragHandler);
        PlayerLoop.Run(120);
    }

    // The level scene's GameManager as saved with Enable AI ticked (scene content, set before its Init runs).
    protected class AIEnabledInScene : MonoBehaviour
    {
        void Update() { if (GameManager.Instance) GameManager.Instance.EnableAI = true; }
    }

    // The back key's exit prompt answered Yes: the game quits at the end of that frame, none of its objects left.
    // The next process on the same device keeps the files.
    protected static void Quit()
    {
        Input.PressKey(KeyCode.Escape);
        PlayerLoop.Step();
        Input.ReleaseKey(KeyCode.Escape);
        PlayerLoop.Run(3);
        Click(LevelBuilder.UI.getWidgetByKey<UIYesNo>("UI/UIYesNo").Child[UIYesNo.LEFT_BTN]);
        PlayerLoop.Step();
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<GameUser>());
        PlayerLoop.Reset();
        FreshStatics();
    }

    protected static void QuitAndStartAgain()
    {
        Quit();
        LevelBuilder.StartApp();
    }

    // The Splash scene's content, as the example builds it; AppMain opens the loading screen.
    protected static void SplashHoldsAppMain()
    {
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "Splash")
            {
                new GameObject("AppMain").AddComponent<AppMain>();
            }
        };
    }

    protected static void StartSplash()
    {
        SplashHoldsAppMain();
        SceneManager.LoadScene("Splash");
    }

    // Runs frames until the condition holds; each frame takes some real time, so downloads and worker threads move on.
    protected static bool RunUntilInRealTime(Func<bool> condition, int maxFrames)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            PlayerLoop.Step();
            System.Threading.Thread.Sleep(1);
        }
        return condition();
    }

    // A new process has none of the game's static state: its singletons, the notification centre, the ready flags.
    public static void FreshStatics()
    {
        var holders = new[] { typeof(SimpleSingleton<>), typeof(ScriptableSingleton<>), typeof(MonoBehaviourSingleton<>) };
        foreach (Type t in typeof(AppMain).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            foreach (Type h in holders)
            {
                Type closed;
                try { closed = h.MakeGenericType(t); } catch (ArgumentException) { continue; }
                closed.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            }
        typeof(NotificationCenter).GetField("defaultCenter", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        SensitiveWordFilter.isInited = false;
        LangProxy.isInited = false;
        GameManager.isRevive = false;
    }

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
