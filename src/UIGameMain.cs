/*
 * In-game HUD. In debug builds it shows a music progress bar and a text with the difficulty, play
 * time, percent and the notes collected so far; in other builds the bar is hidden and Update does
 * nothing. Closing it loads the PathEditor scene when running in TestPlay, otherwise Main.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using hawk;

public class UIGameMain : IUIWidget {
    private GameSimpleBar processBar;
    
    private enum TAG_LIST {
        MusicBarBg,
        MusicBar,
        MusicPross
    }

    private void Awake() {
        this.Install(typeof(TAG_LIST));

        // processBar stays null outside debug builds, which also keeps Update away from it.
        if (GameUtil.isDebugBuild()) { this.processBar = this.GetChildComponent<GameSimpleBar>(TAG_LIST.MusicBar.ToString()); }
        this.Show(TAG_LIST.MusicBarBg.ToString(), GameUtil.isDebugBuild());
    }

    public void Update() {
        if (GameUtil.isDebugBuild() && this.processBar && GameManager.Instance) {
            this.processBar.total = MonoBehaviourSingleton<UISoundHandler>.GetSingleton().GetMusicTotalTime();
            this.processBar.current = MonoBehaviourSingleton<UISoundHandler>.GetSingleton().GetMusicTime();
            if (GameManager.Instance.CurrLevelInfo != null) {
                // The percent is truncated, so 0.456 of the track shows as 45%.
                string desc = GameManager.Instance.CurrLevelInfo.curDifficulty + ","
                    + GameUtil.FormatTimeString(this.processBar.current, "HH:mm:ss:fff")
                    + "/" + (int)(100 * this.processBar.getPercent_0_1()) + "%";

                // Notes are summed every frame from each TYPE_NOTE entry, so the count follows the
                // live CurrencyGetList.
                int getNote = 0;
                GameManager.Instance.CurrencyGetList.ForEach(delegate (GameConfigReward c) {
                    if (c.typeId == GameConfig.getConfig().constants.TYPE_NOTE) {
                        getNote += c.value;
                    }
                });
                desc += "\n note:" + getNote;
                this.SetText(TAG_LIST.MusicPross.ToString(), desc);

            }
        }
    }

    public override void CloseSelf() {
        if (SceneManager.GetActiveScene().name == "TestPlay") {
            new SceneLoadArg("PathEditor").SendEvent();
        } else {
            new SceneLoadArg("Main").SendEvent();
        }
        base.CloseSelf();
    }
}
