/*
 * Game-over panel. SetInfo fills the title, the progress and a hint comparing this run with the
 * stored progress, then wires the buttons. When the intro clip's finish event fires, the panel
 * either moves to StayRestart (no checkpoint) or starts the countdown. The countdown's own finish
 * sets isADAnimOver, which turns the restart button from a checkpoint continue into a full restart
 * that needs vitality.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIGameOver : IUIWidget {

	enum ANIM_PARAMS {
        CountDown,
        StayRestart
    }

    enum TAG_LIST {
        Title,
        ProcessBar,
        ProcessHint,
        Text_NewRecord,
        BtnRestart,
        CountDown,
        ContinueHint,
        ReplayBtnIcon,
        SeeAdBtnIcon,
        BtnReturnMain,
        BtnShare
    }

    private LevelInfo levelInfo;
    private int process;
    /// <summary>
    /// False while the restart button still continues from the checkpoint; true once it performs a
    /// plain restart.
    /// </summary>
    private bool isADAnimOver;
    private AnimateEvent animEvent;

    void Awake() {
        this.Install(typeof(TAG_LIST));
        base.Anim = this.GetComponent<Animator>();
        animEvent = this.GetComponent<AnimateEvent>();
    }

    /// <summary>
    /// The one-frame wait matters. This runs inside AnimateEvent's finish handler, which clears
    /// onAnimateFinish after the call returns, so a callback assigned before the yield would be
    /// wiped out.
    /// </summary>
    IEnumerator StartADCountDown()
    {
        yield return null;
        Anim.SetTrigger(ANIM_PARAMS.CountDown.ToString());
        animEvent.onAnimateFinish = delegate () {
            isADAnimOver = true;
        };
    }

    public void SetInfo(GameFinishArg info) {
        // With no checkpoint there is no countdown, so the button restarts from the beginning at once.
        isADAnimOver = !GameManager.Instance.HasChecnPoint();
        levelInfo = info.info;
        process = info.process;
        SetText(TAG_LIST.Title.ToString(), levelInfo.title);
        string desc = process + "%";
        SetText(TAG_LIST.ProcessHint.ToString(), desc);
        // The difficulty enum value is used as the index of the stored progress entry for this
        // level.
        int selectedDifficultLevel = (int)levelInfo.curDifficulty;
        int prevProcess = BaseObserver.GetSingleton<GameUser>().UserInfo
            .GetLevel(levelInfo.TypeId, selectedDifficultLevel)
            .process;
        
        // A stored 100 clears the hint, and equal values show the new-record label. Otherwise the
        // hint shows the stored progress minus this run plus 1: a stored 80 and a run of 50 give
        // 31%.
        if (prevProcess == 100) {
            SetText(TAG_LIST.ContinueHint.ToString(), string.Empty);
        } else if (prevProcess == process) {
            SetText(TAG_LIST.Text_NewRecord.ToString(), "LB_NEWRECORD");
            SetText(TAG_LIST.ContinueHint.ToString(), string.Empty);
        } else {
            desc = (prevProcess - process + 1) + "%";
            SetText(TAG_LIST.ContinueHint.ToString(), MonoBehaviourSingleton<LangProxy>.GetSingleton().getText("BTN_CONTINUEHINT", "p", desc));
        }
        GameSimpleBar processBar = this.GetChildComponent<GameSimpleBar>(TAG_LIST.ProcessBar.ToString());
        processBar.total = 100;
        processBar.current = process;

        if (animEvent && Anim) {
            animEvent.onAnimateFinish = delegate () {
                if (!GameManager.Instance.HasChecnPoint()) {
                    Anim.SetTrigger(ANIM_PARAMS.StayRestart.ToString());
                } else {
                    StartCoroutine(StartADCountDown());
                }
            };
        }
        // After the countdown, a player with no vitality gets the pay list and paused animators,
        // and the panel stays open. Otherwise the checkpoint is cleared and the level restarts
        // from the start. Before the countdown ends, the level starts without clearing
        // LastCheckPoint, behind an ad once the Load and RealName guides are passed.
        this.AddButtonOnClick(TAG_LIST.BtnRestart.ToString(), delegate() {
            GameManager.isRevive = true;
            if (isADAnimOver && BaseObserver.GetSingleton<GameUser>().IsVitalityEmpty()) {
                new OpenPayListArg(PayType.VITALITY).SendEvent(0);
                new PauseAnimatorArg(true).SendEvent(0);
            } else {
                if (isADAnimOver) {
                    MonoBehaviourSingleton<LevelManager>.GetSingleton().LastCheckPoint = null;
                    MonoBehaviourSingleton<LevelManager>.GetSingleton().StartLevel(levelInfo);
                } else {
                    if (BaseObserver.GetSingleton<GameUser>().HasPassedAllGuides(PlayerGuideType.Load, PlayerGuideType.RealName)) {
                        // A failed ad shows a dialog and does not start the level, while the panel
                        // still closes right after the ad is requested.
                        MonoBehaviourSingleton<ADManager>.GetSingleton().ShowADByEnv(AD_ENV.levelContinue, delegate (bool isSuccess) {
                            if (isSuccess) {
                                MonoBehaviourSingleton<LevelManager>.GetSingleton().StartLevel(levelInfo);
                            } else {
                                GameUIUtil.showDialog("LB_AD_PLAY_FAILD", "LB_YES");
                            }
                        });
                    } else {
                        MonoBehaviourSingleton<LevelManager>.GetSingleton().StartLevel(levelInfo);
                    }
                }
                this.CloseSelf();
            }
        });
        this.AddButtonOnClick(TAG_LIST.BtnReturnMain.ToString(), delegate() {
            GameManager.isRevive = false;
            new SceneLoadArg("Main").SendEvent();
            this.CloseSelf();
        });
        this.AddButtonOnClick(TAG_LIST.BtnShare.ToString(), delegate() {

        });
    }
}
