// Issue 6: menu and level music on the music clock, button and dialog sounds, the sound switch, the two cross-faders.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static LevelBuilder;
using Object = UnityEngine.Object;

/// <summary>
/// Each test starts the app, so the UISoundHandler singleton and its audio sources are new for
/// every test.
/// </summary>
public class SoundTests : TestHost
{
    public SoundTests() { StartApp(); }

    static UISoundHandler Sound => MonoBehaviourSingleton<UISoundHandler>.GetSingleton();

    // The playing source with the clip loaded from the path ending in clip (placeholder clips are named after the path's last segment).
    static AudioSource Playing(string clip) => Object.FindObjectsOfType<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip && s.clip.name == clip);

    /// <summary>
    /// Skips the handler's first two sources and keeps those that are playing; the button and
    /// dialog sounds below are counted here.
    /// </summary>
    static AudioSource[] PlayingSounds => Sound.GetComponents<AudioSource>().Skip(2).Where(s => s.isPlaying).ToArray();

    [Fact]
    public void MenuPlaysTheCentredLevelsMusicWithAFadeAndScrollingSwitchesIt()
    {
        // Loading the main menu starts the centred level's music. Three frames in, it is still
        // fading in and below 0.2 volume.
        UI.LoadWidget<UIMain>("UI/UI_Main", string.Empty);
        PlayerLoop.Run(3);
        AudioSource first = Playing("Level1");
        Assert.NotNull(first);
        Assert.True(first.volume < 0.2f);
        // Thirty more frames, 33 in all at 60 frames a second, bring the fade to full volume and
        // the music clock to about 33/60 s, within 0.02.
        PlayerLoop.Run(30);
        Assert.Equal(1f, first.volume);
        Assert.InRange(Sound.GetMusicTime(), 33 / 60f - 0.02f, 33 / 60f + 0.02f);
        // The total time is the length of the playing clip.
        Assert.Equal(first.clip.length, Sound.GetMusicTotalTime());

        // Ending a vertical drag on entry 1 centres the second level. Its music starts on another
        // source, and the clock resets to 0.
        UI.getWidgetByClass<UISelectScene>().OnVerticalDragEnd(1);
        AudioSource second = Playing("Level2");
        Assert.NotSame(first, second);
        Assert.Equal(0f, Sound.GetMusicTime());
        // After 31 frames the old source has faded out, stopped and released its clip. The new
        // source is at full volume, and the centred level is saved as the last played.
        PlayerLoop.Run(31);
        Assert.False(first.isPlaying);
        Assert.Null(first.clip);
        Assert.Equal(1f, second.volume);
        Assert.Equal(MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels[1].TypeId, BaseObserver.GetSingleton<GameUser>().GetLastPlayLevel());
    }

    [Fact]
    public void LevelMusicStartsAfterItsDelayDrivesTheProgressAndPausesWithTheGame()
    {
        // The menu left another level's music loaded; the start must not reuse it.
        AudioSource menu = Sound.PlayMusic("Music_Level2");
        Load(b => b.Piece<NormalAction>("RoadRun", 50f, 50f));
        ClickStart();
        // Right after the start no Level1 music plays, because it waits Game.MusicDelayTime.
        Assert.Null(Playing("Level1"));
        // Converts the delay from seconds to frames at 60 a second, plus two frames of margin.
        PlayerLoop.Run((int)(Game.MusicDelayTime * 60) + 2);
        AudioSource music = Playing("Level1");
        Assert.NotNull(music);
        // The menu's Level2 source was stopped rather than reused for the level.
        Assert.False(menu.isPlaying);
        PlayerLoop.Run(60);
        float time = Sound.GetMusicTime();
        // Game progress equals the music time divided by the clip length.
        Assert.Equal(time / music.clip.length, Game.GetGameProcess());

        // During a 60-frame pause the clock does not move. After resuming, 60 frames add one
        // second, within 0.02.
        Game.GamePause();
        PlayerLoop.Run(60);
        Assert.Equal(time, Sound.GetMusicTime());
        Game.GameResume();
        PlayerLoop.Run(60);
        Assert.InRange(Sound.GetMusicTime(), time + 0.98f, time + 1.02f);
    }

    [Fact]
    public void ButtonsOfAPanelWithButtonSoundHandlerPlayTheirKeyOrTheCommonClick()
    {
        // Builds a panel with three buttons; the handler's map lists BtnShop and BtnBack but not
        // BtnMute.
        GameObject panel = new GameObject("Panel");
        foreach (string name in new[] { "BtnShop", "BtnBack", "BtnMute" })
        {
            new GameObject(name).AddComponent<Button>().transform.SetParent(panel.transform, false);
        }
        // BtnShop maps to OnButtonClick, and BtnBack maps to an empty key.
        panel.AddComponent<ButtonSoundHandler>().OnClickHandleList = new[]
        {
            new MapButtonNameToSoundKey { buttonName = "BtnShop", soundKey = "OnButtonClick" },
            new MapButtonNameToSoundKey { buttonName = "BtnBack", soundKey = string.Empty },
        };
        // One frame lets the handler start and hook up its buttons before any click.
        PlayerLoop.Step();

        // The OnButtonClick key plays the ButtonClick clip.
        Click(panel.transform.Find("BtnShop").gameObject);
        Assert.NotNull(Playing("ButtonClick"));
        // An empty key falls back to the common click.
        Click(panel.transform.Find("BtnBack").gameObject);
        Assert.NotNull(Playing("ButtonClickCommon"));
        Click(panel.transform.Find("BtnMute").gameObject);
        // The unlisted button adds no sound, so only the two earlier sounds are playing.
        Assert.Equal(2, PlayingSounds.Length);
    }

    [Fact]
    public void YesNoDialogPlaysItsOpenAndCloseSoundsOnPooledSources()
    {
        // Opening the dialog plays YesNoOpen.
        GameUIUtil.showDialog("Retry?", "LB_YES", null, "LB_NO", null);
        PlayerLoop.Run(3);
        UIYesNo box = UI.getWidgetByClass<UIYesNo>();
        AudioSource open = Playing("YesNoOpen");
        Assert.NotNull(open);
        // The left button closes the dialog and plays YesNoClose on a different source than the
        // one that played the open sound.
        Click(box.transform.Find(UIYesNo.LEFT_BTN).gameObject);
        PlayerLoop.Run(2);
        AudioSource close = Playing("YesNoClose");
        Assert.NotNull(close);
        Assert.NotSame(open, close);

        // Counts the handler's sources before the wait, to show later that none were added.
        int sources = Sound.GetComponents<AudioSource>().Length;
        // Waits out the close clip: its length in seconds times 60 frames, plus two.
        PlayerLoop.Run((int)(close.clip.length * 60) + 2);
        Assert.Empty(PlayingSounds);
        // A source that has finished has its clip cleared.
        Assert.Null(open.clip);
        // The next sound takes one of the two freed sources, so the source count stays the same.
        AudioSource again = Sound.playSound("OnButtonClickCommon");
        Assert.True(again == open || again == close);
        Assert.Equal(sources, Sound.GetComponents<AudioSource>().Length);
    }

    [Fact]
    public void StopMusicDuringTheFadeInOrAnotherFadeOutStillEndsTheMusic()
    {
        // StopMusic is called six frames into the fade-in. Sixty frames later the source is
        // stopped at volume 0.
        AudioSource music = Sound.PlayMusic("Music_Level1");
        PlayerLoop.Run(6);
        Sound.StopMusic();
        PlayerLoop.Run(60);
        Assert.False(music.isPlaying);
        Assert.Equal(0f, music.volume);

        // Stop, play the next and stop again before the first fade-out ends.
        AudioSource first = Sound.PlayMusic("Music_Level2");
        // The second StopMusic comes while the Level2 fade-out is still running, and the Level2
        // source still ends up stopped.
        Sound.StopMusic();
        PlayerLoop.Run(6);
        Sound.PlayMusic("Music_Level1");
        Sound.StopMusic();
        PlayerLoop.Run(60);
        Assert.False(first.isPlaying);
    }

    [Fact]
    public void YesNoDialogWithItsOwnSoundHandlerPlaysNoDefaultSounds()
    {
        // The last argument runs on the created dialog and adds an ActorSoundHandler to it.
        GameUIUtil.showDialog("Retry?", "LB_YES", null, "LB_NO", null, "UI/UIYesNo", d => d.gameObject.AddComponent<ActorSoundHandler>());
        PlayerLoop.Run(3);
        UIYesNo box = UI.getWidgetByClass<UIYesNo>();
        Assert.NotNull(box.GetComponent<ActorSoundHandler>());
        // The right button closes the dialog; with its own handler attached, it played neither the
        // open nor the close sound.
        Click(box.transform.Find(UIYesNo.RIGHT_BTN).gameObject);
        PlayerLoop.Run(2);
        Assert.False(box);
        Assert.Empty(PlayingSounds);
    }

    [Fact]
    public void SoundSwitchIsSavedAndSilencesSoundsButNotMusic()
    {
        Sound.PlayMusic("Music_Level1");
        // Turns sounds off, which is saved in PlayerPrefs as SOUND_TOGGLE 0.
        AudioSourceManager.ToggleSound();
        Assert.Equal(0, PlayerPrefs.GetInt("SOUND_TOGGLE", 1));
        // playSound returns null while sounds are off, and the dialog opens without sound.
        Assert.Null(Sound.playSound("OnUIYesNoOpen"));
        GameUIUtil.showDialog("Retry?", "LB_YES", null, "LB_NO", null);
        PlayerLoop.Run(3);
        Assert.Empty(PlayingSounds);
        // Music is not affected by the switch, so Level1 keeps playing.
        Assert.NotNull(Playing("Level1"));

        // A new start reads the saved switch.
        new GameObject("Other").AddComponent<AudioSourceManager>();
        Assert.False(AudioSourceManager.isEnableSound);
        // Toggling back saves 1 and plays the ButtonClick clip.
        AudioSourceManager.ToggleSound();
        Assert.Equal(1, PlayerPrefs.GetInt("SOUND_TOGGLE", 0));
        Assert.NotNull(Playing("ButtonClick"));
    }

    /// <summary>
    /// Builds one music layer for a tag, with clips loaded by name from UIAudios/Music and a new
    /// mixer snapshot.
    /// </summary>
    static GameMusicTransformData Layer(GameMusicTransformDataTag tag, params string[] clips)
    {
        return new GameMusicTransformData
        {
            tag = tag,
            audioClips = clips.Select(c => Resources.Load<AudioClip>("UIAudios/Music/" + c)).ToArray(),
            snapshot = new AudioMixerSnapshot(),
        };
    }

    // A scene object as the Inspector fills it: the field is set before Awake, which runs on activation.
    static MainMusicController Controller(params GameMusicTransformData[] layers)
    {
        GameObject go = new GameObject("MainMusic");
        // The object starts inactive so that Awake waits until reflection has filled the private
        // transformDatas field.
        go.SetActive(false);
        MainMusicController controller = go.AddComponent<MainMusicController>();
        typeof(MainMusicController).GetField("transformDatas", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(controller, layers);
        go.SetActive(true);
        return controller;
    }

    [Fact]
    public void MainMusicTransitionPlaysTheTagsLayersAndStopsTheOthersAfterTheDuration()
    {
        // The Menu layer has one clip and the Level layer has two.
        MainMusicController controller = Controller(Layer(GameMusicTransformDataTag.Menu, "Level1"), Layer(GameMusicTransformDataTag.Level, "Level2", "Level3"));
        // A transition to Menu over 0.5 s returns the source now playing Level1.
        AudioSource menu = controller.TransitionTo(GameMusicTransformDataTag.Menu, 0.5f, true);
        Assert.Same(Playing("Level1"), menu);
        // The next transition comes before the first one's stop of the others.
        PlayerLoop.Run(10);
        // Ten frames into the first transition, the Level transition starts Level2 and Level3,
        // both looping, while the menu source still plays.
        controller.TransitionTo(GameMusicTransformDataTag.Level, 0.5f, true);
        Assert.True(Playing("Level2") && Playing("Level3") && menu.isPlaying);
        Assert.True(Playing("Level2").loop);
        // After 32 frames, just past the 30 frames of a 0.5 s duration, the menu layer has stopped
        // and both level clips still play.
        PlayerLoop.Run(32);
        Assert.False(menu.isPlaying);
        Assert.True(Playing("Level2") && Playing("Level3"));

        // Fading all music out fades the playing layers one after another and leaves the stopped one silent.
        controller.StopAllMusic(0.5f);
        Assert.False(menu.isPlaying);
        // Sixty-five frames cover two 30-frame fades in sequence, one for each playing level clip.
        PlayerLoop.Run(65);
        Assert.Empty(controller.GetComponents<AudioSource>().Where(s => s.isPlaying));
    }

    [Fact]
    public void FadeAudioSourceFadesOutToTheThresholdThenFadesTheNextClipIn()
    {
        FadeAudioSource fade = MonoBehaviourSingleton<FadeAudioSource>.GetSingleton();
        // The first clip starts looping and after 62 frames has faded in to 0.8.
        fade.Transition("Music_Level1", 0.8f);
        Assert.True(fade.IsPlaying && fade.Loop && fade.Clip.name == "Level1");
        PlayerLoop.Run(62);
        Assert.InRange(fade.Volume, 0.8f, 0.82f);

        // A transition to Level2 at 0.5 first fades Level1 out. At 45 frames Level1 is still the
        // clip; by 55 frames the clip is Level2.
        fade.Transition("Music_Level2", 0.5f);
        PlayerLoop.Run(45);
        Assert.Equal("Level1", fade.Clip.name);
        PlayerLoop.Run(10);
        Assert.Equal("Level2", fade.Clip.name);
        // Just after the switch the new clip is quiet, between 0.09 and 0.2; 40 frames later it
        // reaches 0.5.
        Assert.InRange(fade.Volume, 0.09f, 0.2f);
        PlayerLoop.Run(40);
        Assert.InRange(fade.Volume, 0.5f, 0.52f);
    }
}
