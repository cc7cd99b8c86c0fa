// The start, the UI system (widgets, their event hooks, dialogs, the exit prompt, the fade), as the program joins them.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Checks start-up and the UI system as the program runs them. Start replays the boot: the intro
/// object's end event moves to Splash, the test waits until the language table is ready, then
/// closes the loading screen so its later flow is left out. Each test then works through the
/// UISystem singleton and steps PlayerLoop to check what it does. The areas checked are the cameras
/// and observers set up at start, the removal of event subscriptions when a widget is unloaded,
/// one- and two-button dialogs, the Escape exit prompt, and the fade mask, which runs its action
/// mid-fade.
/// </summary>
public class FrameworkTests : TestHost
{
    // What the example does: the boot scene, the intro clip's end event, the Splash scene with AppMain.
    static void Start()
    {
        SplashHoldsAppMain();
        GameObject intro = new GameObject("StartSplash");
        intro.AddComponent<AnimateEvent>();
        intro.AddComponent<StartSplash>();
        PlayerLoop.Run(30);
        // Thirty frames are not enough to reach Splash. The intro's AnimateFinish is what switches
        // the scene.
        Assert.NotEqual("Splash", SceneManager.GetActiveScene().name);
        intro.SendMessage("AnimateFinish");
        PlayerLoop.Run(3);
        // The loading screen loads the language table once the word filter (a worker thread) is ready.
        RunUntilInRealTime(() => LangProxy.isInited, 3000);
        // The rest of the loading flow (ads, store, scene switch) is the loading screen's, not under test here.
        MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UILoading>()?.CloseSelf();
        PlayerLoop.Run(2);
    }

    static T OpenWidget<T>(string key) where T : IUIWidget
    {
        // Three frames run before the lookup, so a widget requested just before this call has time
        // to open.
        PlayerLoop.Run(3);
        T widget = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByKey<T>(key);
        Assert.True(widget != null, key + " is not open");
        return widget;
    }

    static string TextOf(IUIWidget widget, string child)
    {
        return widget.GetChildComponent<Text>(child).text;
    }

    [Fact]
    public void StartGoesFromBootSceneToSplashAndBringsUpTheUI()
    {
        Assert.False(AppMain.initFinish);
        Start();

        Assert.Equal("Splash", SceneManager.GetActiveScene().name);
        Assert.True(AppMain.initFinish);
        UISystem ui = Object.FindObjectOfType<UISystem>();
        Assert.True(ui.camera);
        Assert.Same(ui.camera, ui.GetComponent<Canvas>().worldCamera);
        Assert.True(ui.dialogCanvas.canvas.worldCamera);
        // The dialog canvas renders through its own camera, not the main UI camera.
        Assert.NotSame(ui.camera, ui.dialogCanvas.canvas.worldCamera);
        IGlobalPlugin plugin = ScriptableSingleton<GameEngine>.GetSingleton().QueryPlugin<IGlobalPlugin>();
        Assert.True(plugin.QueryObserver("UIObserver") is UIObserver);
        Assert.True(plugin.QueryObserver("GlobalObserver") is GlobalObserver);
        Assert.Contains("[AppMain] init finished", Debug.logLines);
    }

    [Fact]
    public void UnloadWidgetRemovesItsSubscriptions()
    {
        Start();
        UISystem ui = MonoBehaviourSingleton<UISystem>.GetSingleton();
        IUIWidget widget = ui.LoadWidget<IUIWidget>("UI/UI_LoadingHint");
        int received = 0;
        widget.SubscribeEvent(ActionEventDefine.EVENT_ID_UPDATE_SKININFO, e => { received++; return true; });
        new ActionEventArgs(ActionEventDefine.EVENT_ID_UPDATE_SKININFO).SendEvent();
        Assert.Equal(1, received);

        // Subscriptions are removed when UnloadWidget is called, but the object is destroyed only
        // after the next step, as Unity defers Destroy.
        ui.UnloadWidget("UI/UI_LoadingHint");
        new ActionEventArgs(ActionEventDefine.EVENT_ID_UPDATE_SKININFO).SendEvent();
        Assert.Equal(1, received);
        PlayerLoop.Step();
        Assert.False(widget);
    }

    [Fact]
    public void OneButtonDialogShowsItsTextAndItsButtonRunsTheActionAndCloses()
    {
        Start();
        bool ran = false;
        GameUIUtil.showDialog("Saved.", "LB_OK", () => ran = true);
        // The one-button dialog opens under the key "UI/UIYES" and the two-button dialog under
        // "UI/UIYesNo".
        UIYesNo box = OpenWidget<UIYesNo>("UI/UIYES");
        Assert.Equal("Saved.", TextOf(box, UIYesNo.DESC_TEXT));
        Assert.Equal(MonoBehaviourSingleton<LangProxy>.GetSingleton().getText("LB_OK"), TextOf(box, UIYesNo.LEFT_LABEL));
        Assert.True(box.transform.IsChildOf(MonoBehaviourSingleton<UISystem>.GetSingleton().dialogCanvas.transform));

        Click(box.Child[UIYesNo.LEFT_BTN]);
        // The action runs during the click. The box closes one step later.
        Assert.True(ran);
        PlayerLoop.Step();
        Assert.False(box);
        Assert.False(MonoBehaviourSingleton<UISystem>.GetSingleton().hasDialogShow());
    }

    [Fact]
    public void TwoButtonDialogRunsTheClickedButtonsActionOnly()
    {
        Start();
        List<string> ran = new List<string>();
        GameUIUtil.showDialog("Retry?", "LB_YES", () => ran.Add("yes"), "LB_NO", () => ran.Add("no"));
        UIYesNo box = OpenWidget<UIYesNo>("UI/UIYesNo");
        Assert.Equal("Retry?", TextOf(box, UIYesNo.DESC_TEXT));
        Assert.Equal(MonoBehaviourSingleton<LangProxy>.GetSingleton().getText("LB_NO"), TextOf(box, UIYesNo.RIGHT_LABEL));
        Click(box.Child[UIYesNo.RIGHT_BTN]);
        PlayerLoop.Step();
        // The list holds only "no", so a click runs only the clicked button's action.
        Assert.Equal(new[] { "no" }, ran);
        Assert.False(box);

        GameUIUtil.showDialog("Retry?", "LB_YES", () => ran.Add("yes"), "LB_NO", () => ran.Add("no"));
        box = OpenWidget<UIYesNo>("UI/UIYesNo");
        Click(box.Child[UIYesNo.LEFT_BTN]);
        PlayerLoop.Step();
        Assert.Equal(new[] { "no", "yes" }, ran);
        Assert.False(box);
    }

    [Fact]
    public void EscapeOpensTheExitPromptWhereNoClosesAndYesQuits()
    {
        Start();
        // The key is held for one step so that the press is seen in a frame before it is released.
        Input.PressKey(KeyCode.Escape);
        PlayerLoop.Step();
        Input.ReleaseKey(KeyCode.Escape);
        UIYesNo box = OpenWidget<UIYesNo>("UI/UIYesNo");
        Assert.Equal(MonoBehaviourSingleton<LangProxy>.GetSingleton().getText("LB_EXIT_GAME"), TextOf(box, UIYesNo.DESC_TEXT));
        Click(box.Child[UIYesNo.RIGHT_BTN]);
        // Run returns the number of frames it ran. Three means the loop goes on after "no". After
        // "yes" it runs none.
        Assert.Equal(3, PlayerLoop.Run(3));
        Assert.False(box);

        Input.PressKey(KeyCode.Escape);
        PlayerLoop.Step();
        Input.ReleaseKey(KeyCode.Escape);
        box = OpenWidget<UIYesNo>("UI/UIYesNo");
        Click(box.Child[UIYesNo.LEFT_BTN]);
        Assert.True(PlayerLoop.quitRequested);
        Assert.Equal(0, PlayerLoop.Run(3));
    }

    [Fact]
    public void FadeRunsTheActionInsideTheFadeAndRemovesTheWidgetAfter()
    {
        Start();
        UISystem ui = MonoBehaviourSingleton<UISystem>.GetSingleton();
        float alphaDuringAction = -1;
        int widgetsDuringAction = -1;
        GameUIUtil.ExcuteActionWithFadeMask(() =>
        {
            UIActionWithFade fade = ui.getWidgetByClass<UIActionWithFade>();
            widgetsDuringAction = ui.getWidgetsByClass<UIActionWithFade>().Count;
            alphaDuringAction = fade.GetChildComponent<Image>("blackImg").color.a;
        }, UIActionWithFade.FADE_TYPE.BlackIn, UIActionWithFade.FADE_TYPE.BlackOut, 0.2f, 0.2f);
        // Right after the call the action has not run, so the values still hold their defaults of
        // -1.
        Assert.Equal(-1, widgetsDuringAction);

        PlayerLoop.Run(60);
        Assert.Equal(1, widgetsDuringAction);
        // During the action exactly one fade widget exists and its black image is fully opaque.
        // The fade is 0.2 in and 0.2 out, and 60 frames cover both.
        Assert.Equal(1f, alphaDuringAction);
        Assert.False(ui.hasWidgetByClass<UIActionWithFade>());
        Assert.Null(Object.FindObjectOfType<UIActionWithFade>());
    }

}
