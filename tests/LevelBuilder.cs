// Test input: the app as the loading screen leaves it, and a small level that a level scene would hold, built in sceneLoaded.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelBuilder
{
    public Transform Road;
    readonly Action<LevelBuilder> pieces;

    LevelBuilder(Action<LevelBuilder> pieces) { this.pieces = pieces; }

    public static GameManager Game => GameManager.Instance;
    public static Transform Runner => GameManager.Instance.Role.transform;
    public static UISystem UI => MonoBehaviourSingleton<UISystem>.GetSingleton();
    public static GameUser User => BaseObserver.GetSingleton<GameUser>();

    // What the boot scene and the loading screen leave for the menu: AppMain, the logged-in user, the other config tables.
    public static void StartApp()
    {
        TestHost.FreshStatics();
        new GameObject("AppMain").AddComponent<AppMain>();
        UI.getWidgetByClass<UILoading>()?.CloseSelf();
        User.Login();
        MonoBehaviourSingleton<GameConfig>.GetSingleton().InitOthers();
    }

    // Starts level 1 as the level list does; the scene's objects are the start piece plus the given pieces.
    // Returns once the runner stands at the start and UI_GameStart is open.
    public static LevelBuilder Load(Action<LevelBuilder> pieces)
    {
        var b = new LevelBuilder(pieces);
        SceneManager.sceneLoaded += b.Build;
        LevelManager.GetSingleton().StartLevel(LevelManager.GetSingleton().Levels[0]);
        if (!RunUntil(() => UI.getWidgetByClass<UIGameStart>(), 900)) throw new Exception("UI_GameStart did not open\n" + string.Join("\n", Debug.logLines.Where(l => l.StartsWith("E") || l.StartsWith("W")).Take(30)));
        return b;
    }

    // Builds the same level again on the next scene load the game starts itself (revive, restart).
    public void BuildOnNextLoad() { SceneManager.sceneLoaded += Build; }

    public static void ClickStart()
    {
        TestHost.Click(UI.getWidgetByClass<UIGameStart>().GetChildComponent<Button>("BtnStart").gameObject);
    }

    void Build(Scene scene, LoadSceneMode mode)
    {
        SceneManager.sceneLoaded -= Build;
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0f, 6f, -70f);
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraCtrl>().Offset = new Vector3(0f, 6f, -10f);
        Road = new GameObject("Road") { tag = "Road" }.transform;
        Piece<NormalAction>("RoadStart", -31f, 31f);
        pieces(this);
        new GameObject("GameManager").AddComponent<GameManager>();
    }

    // A road piece along +z centred at z: a trigger volume 2 wide and 2 high with a solid floor whose top is y = 0.
    // Its half length is halfLength (Unity-scale z; the model is 2 units long per unit of scale).
    public T Piece<T>(string name, float z, float halfLength) where T : PlayerAction
    {
        var go = new GameObject(name) { layer = LayerMask.NameToLayer("RoadLayer") };
        go.transform.SetParent(Road, false);
        go.transform.position = new Vector3(0f, 0f, z);
        go.transform.localScale = new Vector3(1f, 1f, halfLength);
        var floor = new GameObject("Floor");
        floor.transform.SetParent(go.transform, false);
        floor.transform.localPosition = new Vector3(0f, -0.25f, 0f);
        floor.transform.localScale = new Vector3(1f, 0.5f, 1f);
        floor.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 2f);
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2f, 2f, 2f);
        box.center = new Vector3(0f, 0.5f, 0f);
        return go.AddComponent<T>();
    }

    // A trigger volume off the road (pickups, scripted triggers).
    public T Volume<T>(string name, Vector3 position, Vector3 size) where T : PlayerAction
    {
        var go = new GameObject(name);
        go.transform.position = position;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        return go.AddComponent<T>();
    }

    public static bool RunUntil(Func<bool> done, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (done()) return true;
            PlayerLoop.Step();
        }
        return done();
    }

    // A tap: pressed in the next frame, released in the one after.
    public static void Tap()
    {
        Input.PressMouse(0);
        PlayerLoop.Step();
        Input.ReleaseMouse(0);
        PlayerLoop.Step();
    }
}
