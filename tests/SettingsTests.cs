// Issue 11: the Settings tab, the language screen and the debug rows, opened from the main menu as a player would.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static LevelBuilder;

/// <summary>
/// Plays through the main menu's Settings tab as a player would: it opens the tab, clicks rows,
/// reads the row labels and restarts to check what was saved. Click steps the loop once after each
/// tap so labels and widgets update before the next assert. Restart resets the loop and starts the
/// app again over the same files. The tests cover quality, language, action hints, the debug-only
/// AI and data-removal rows, and the fallback for a saved language missing from the table.
/// </summary>
public class SettingsTests : TestHost
{
    /// <summary>
    /// Set by OpenSettingsTab and read by ClickRow and Label.
    /// </summary>
    UISetting settings;

    // The app after loading: the main menu with its Settings tab opened.
    void OpenSettings()
    {
        StartApp();
        OpenSettingsTab();
    }

    void OpenSettingsTab()
    {
        UI.LoadWidget<UIMain>("UI/UI_Main", string.Empty);
        // The menu's children appear over several frames, so the test waits until the button is
        // registered before clicking it.
        Assert.True(RunUntil(() => UI.getWidgetByClass<UIMain>().Child.ContainsKey("SettingBtn"), 120));
        Click(UI.getWidgetByClass<UIMain>().Child["SettingBtn"]);
        // The assignment inside the condition keeps the found widget for the rest of the test.
        Assert.True(RunUntil(() => settings = UI.getWidgetByClass<UISetting>(), 120));
    }

    /// <summary>
    /// Hides the base Click and adds one loop step, so the tap's effects show before the next
    /// check.
    /// </summary>
    new static void Click(GameObject go)
    {
        TestHost.Click(go);
        PlayerLoop.Step();
    }

    /// <summary>
    /// Rows follow the naming pattern row + "Btn", with the label at row + "BtnLabel".
    /// </summary>
    void ClickRow(string row) { Click(settings.Child[row + "Btn"]); }

    string Label(string row) { return settings.GetChildComponent<Text>(row + "BtnLabel").text; }

    // A new process on the same device: the stand-in's state and the game's singletons start over, the files stay.
    static void Restart()
    {
        PlayerLoop.Reset();
        StartApp();
    }

    [Fact]
    public void QualityCyclesLowNormalHighAndIsAppliedAndSaved()
    {
        OpenSettings();
        Assert.Equal(1, User.GetGameSetting().quality);
        Assert.Equal("Normal", Label("Quality"));
        // From the default Normal (1), each click moves on: High 2 at 60 fps, Low 0 at 30, then
        // back to Normal 1 at 30.
        int[] levels = { 2, 0, 1 }, fps = { 60, 30, 30 };
        string[] labels = { "High", "Low", "Normal" };
        for (int i = 0; i < 3; i++)
        {
            ClickRow("Quality");
            Assert.Equal(levels[i], User.GetGameSetting().quality);
            Assert.Equal(labels[i], Label("Quality"));
            Assert.Equal(levels[i], QualitySettings.GetQualityLevel());
            Assert.Equal(fps[i], Application.targetFrameRate);
        }
        // One more click leaves High, which must come back after the restart with its quality
        // level and frame rate applied.
        ClickRow("Quality");
        Restart();
        Assert.Equal(2, User.GetGameSetting().quality);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(60, Application.targetFrameRate);
    }

    static string[] Entries(UISelectLanguage screen)
    {
        Transform content = screen.GetChildComponent<ScrollRect>("LanguageList").content;
        // One text per list child, in child order.
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<Text>().text).ToArray();
    }

    UISelectLanguage OpenLanguages()
    {
        ClickRow("Language");
        UISelectLanguage screen = null;
        // Assigned in the condition so the found screen can be returned.
        Assert.True(RunUntil(() => screen = UI.getWidgetByClass<UISelectLanguage>(), 60));
        return screen;
    }

    [Fact]
    public void ChosenLanguageRelabelsOpenWidgetsAndIsKeptAfterRestart()
    {
        OpenSettings();
        // A label given a language key and then plain text keeps the plain text.
        Text about = settings.GetChildComponent<Text>("AboutBtnLabel");
        settings.SetText(about, "LB_OPEN");
        settings.SetText(about, "v1.0");
        UISelectLanguage screen = OpenLanguages();
        Assert.Equal(new[] { "English", "中文" }, Entries(screen));
        UIScrollRectCenter list = screen.GetChildComponent<UIScrollRectCenter>("LanguageList");
        // The list opens centred on English at index 0, and a 60-unit drag moves the centre to the
        // next entry.
        Assert.Equal(0, list._curCenterChildIndex);
        Drag(screen.Child["LanguageList"], 60f);
        Assert.Equal(1, list._curCenterChildIndex);
        // OK applies the centred entry, closes the screen within a couple of frames and relabels
        // the open settings.
        Click(screen.Child["BtnOK"]);
        PlayerLoop.Run(2);
        Assert.Null(UI.getWidgetByClass<UISelectLanguage>());
        Assert.Equal("chinese", MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang);
        Assert.Equal("中", Label("Quality"));
        Assert.Equal("开", Label("GameHelper"));
        Assert.Equal("v1.0", about.text);

        Restart();
        Assert.Equal("chinese", MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang);
        OpenSettingsTab();
        Assert.Equal("中", Label("Quality"));
        // The reopened list starts on the saved language's index.
        Assert.Equal(1, OpenLanguages().GetChildComponent<UIScrollRectCenter>("LanguageList")._curCenterChildIndex);
    }

    [Fact]
    public void ActionHintSwitchIsSavedAndHintWidgetsFollowIt()
    {
        OpenSettings();
        // Action hints start switched on.
        Assert.Equal("On", Label("GameHelper"));
        ClickRow("GameHelper");
        Assert.Equal("Off", Label("GameHelper"));
        Restart();
        Assert.False(User.GetGameSetting().enableActionHint);
        // A level with two hint volumes, at z 5 and z 15, both tied to the same jump piece.
        Load(b =>
        {
            b.Piece<NormalAction>("RoadRun", 27f, 27f);
            var jump = b.Piece<JumpAction>("RoadJump", 60f, 5f);
            jump.jumpTarget = b.Piece<NormalAction>("RoadLand", 90f, 10f).transform;
            b.Volume<ShowUIHintAction>("Hint1", new Vector3(0f, 0.5f, 5f), new Vector3(2f, 2f, 1f)).pressObject = jump;
            b.Volume<ShowUIHintAction>("Hint2", new Vector3(0f, 0.5f, 15f), new Vector3(2f, 2f, 1f)).pressObject = jump;
        });
        ClickStart();
        // With hints off, the runner passes the first volume at z 5 and no widget appears.
        Assert.True(RunUntil(() => Runner.position.z > 7f, 120));
        Assert.Null(UI.getWidgetByClass<UI_ActionLongPress>());
        // What the switch calls, mid-run: the next hint shows.
        User.ToggleActionHint();
        Assert.True(RunUntil(() => UI.getWidgetByClass<UI_ActionLongPress>(), 90));
        // The hint that shows is the second one, so the runner is near z 15.
        Assert.InRange(Runner.position.z, 14f, 17f);
    }

    [Fact]
    public void ReleaseBuildHidesTheDebugRows()
    {
        OpenSettings();
        Assert.True(settings.Child["QualityGroup"].activeSelf);
        // Without SetDebugBuild(true), Quality shows while the AI and data-removal rows stay
        // hidden.
        Assert.False(settings.Child["AIGroup"].activeSelf);
        Assert.False(settings.Child["RemoveDataGroup"].activeSelf);
    }

    [Fact]
    public void DebugAISwitchPutsTheAutoPlayerInTheNextLevel()
    {
        Debug.SetDebugBuild(true);
        OpenSettings();
        Assert.Equal("Off", Label("AI"));
        ClickRow("AI");
        Assert.Equal("On", Label("AI"));
        // Every later scene load adds an object carrying AIEnabledInScene, and with the switch on
        // the runner must get an AIPlayer.
        SceneManager.sceneLoaded += (scene, mode) => new GameObject("SceneSettings").AddComponent<AIEnabledInScene>();
        Load(b => b.Piece<NormalAction>("RoadRun", 27f, 27f));
        Assert.NotNull(Runner.GetComponent<AIPlayer>());
    }

    // In a debug build: the settings, then the RemoveData row's dialog, ready for a click. Returns the save file's path.
    string OpenRemoveDataDialog(out UIYesNo dialog)
    {
        Debug.SetDebugBuild(true);
        OpenSettings();
        // The path is built before the click, from the object name and the last login id, so the
        // test can check the file afterwards.
        string save = Path.Combine(PersistentPath, User.name + User.lastLoginId);
        ClickRow("RemoveData");
        UIYesNo box = null;
        Assert.True(RunUntil(() => box = UI.getWidgetByClass<UIYesNo>(), 60));
        // One extra step lets the dialog finish opening before the caller clicks.
        PlayerLoop.Step();
        dialog = box;
        Assert.True(File.Exists(save));
        return save;
    }

    [Fact]
    public void DebugRemoveDataAsksThenDeletesSavesAndPrefsAndQuitsSoTheNextStartIsANewUser()
    {
        OpenRemoveDataDialog(out UIYesNo dialog);
        long uid = User.UserInfo.uid;
        // LeftBtn is yes: saves and prefs are removed and quit is requested, so the restart
        // creates a new uid.
        Click(dialog.Child["LeftBtn"]);
        Assert.True(PlayerLoop.quitRequested);
        Restart();
        Assert.NotEqual(uid, User.UserInfo.uid);
    }

    [Fact]
    public void DebugRemoveDataNoKeepsEverything()
    {
        string save = OpenRemoveDataDialog(out UIYesNo dialog);
        // RightBtn is no: the dialog closes, and the file, the prefs key and the quit flag all
        // stay as they were.
        Click(dialog.Child["RightBtn"]);
        PlayerLoop.Step();
        Assert.Null(UI.getWidgetByClass<UIYesNo>());
        Assert.True(File.Exists(save));
        Assert.True(PlayerPrefs.HasKey(GameUser.USER_SAVE_DATA_LAST_LOGIN_ID));
        Assert.False(PlayerLoop.quitRequested);
    }

    [Fact]
    public void SavedLanguageMissingFromTheTableFallsBackToTheFirst()
    {
        StartApp();
        // "french" is saved in the profile, but the table holds only english and chinese, so after
        // the restart the first key is used.
        User.ChangeLanguage("french");
        Restart();
        Assert.Equal("english", MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang);
        OpenSettingsTab();
        // Labels use the English text after the fallback.
        Assert.Equal("Normal", Label("Quality"));
        // The language list centres on index 0, the fallback language.
        Assert.Equal(0, OpenLanguages().GetChildComponent<UIScrollRectCenter>("LanguageList")._curCenterChildIndex);
    }
}
