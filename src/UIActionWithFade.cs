/*
 * Runs a full-screen fade transition. A black or white image fades in to cover the screen, an
 * optional callback runs while the screen is covered, then an image fades out and the widget
 * closes itself. PlayAnim stores its arguments in fields and starts WaitPlayAnim, which runs one
 * ImageFading coroutine before the callback and one after it.
 */
using System.Collections;

using UnityEngine;

using UnityEngine.UI;

public class UIActionWithFade : IUIWidget {

    #region 私有变量

    UnityEngine.UI.Image black;

    UnityEngine.UI.Image white;

    FADE_TYPE fadeInType;

    FADE_TYPE fadeOutType;

    float fadeInTime;

    float fadeOutTime;

    /// <summary>
    /// Invoked once, between the two fades, while the screen is fully covered.
    /// </summary>
    System.Action ActionInFading;

    #endregion



    #region 枚举

    public enum FADE_TYPE {

        BlackIn,

        WhiteIn,

        BlackOut,

        WhiteOut,

    }

    #endregion

 

    private enum TAG_LIST {

        blackImg,

        whiteImg,

    }

 

    public override bool IsDialogPanel() {

        return true;

    }



    void Awake() {

        Install(typeof(TAG_LIST));

        this.black = GetChildComponent<Image>(TAG_LIST.blackImg.ToString());

        this.white = GetChildComponent<Image>(TAG_LIST.whiteImg.ToString());

        this.black.enabled = false;

        this.white.enabled = false;

    }



    /// <summary>

    /// 播放渐变动画

    /// </summary>

    /// <param name="ActionInFading">渐变时的操作</param>

    public void PlayAnim(

        System.Action ActionInFading = null,

        FADE_TYPE fadeInType = UIActionWithFade.FADE_TYPE.BlackIn,

        FADE_TYPE fadeOutType = UIActionWithFade.FADE_TYPE.BlackOut,

        float fadeInTime = 1f,

        float fadeOutTime = 1f) {

        // The running coroutine reads these fields. It reads the fade-out values only after the
        // callback, so another PlayAnim call made before then changes them for the current run.
        this.ActionInFading = ActionInFading;

        this.fadeInType = fadeInType;

        this.fadeOutType = fadeOutType;

        this.fadeInTime = fadeInTime;

        this.fadeOutTime = fadeOutTime;

        StartCoroutine(WaitPlayAnim());

    }



    IEnumerator WaitPlayAnim() {

        // Only BlackIn selects the black image and any other value selects white; just one image
        // is enabled at a time.
        Image fadeInImg = fadeInType == FADE_TYPE.BlackIn ? black : white;

        black.enabled = fadeInImg == black ? true : false;

        white.enabled = fadeInImg == white ? true : false;

        // The image keeps its own RGB and only alpha moves: 0 to 1 here, and 1 to 0 for the
        // fade-out.
        Color fadeInStartColor = new Color(fadeInImg.color.r, fadeInImg.color.g, fadeInImg.color.b, 0f);

        Color fadeInEndColor = new Color(fadeInImg.color.r, fadeInImg.color.g, fadeInImg.color.b, 1f);

        yield return StartCoroutine(ImageFading(fadeInImg, fadeInStartColor, fadeInEndColor, fadeInTime));



        if (ActionInFading != null) {

            ActionInFading();

        }



        // Only BlackOut selects black; any other value selects white.
        Image fadeOutImg = fadeOutType == FADE_TYPE.BlackOut ? black : white;

        black.enabled = fadeOutImg == black ? true : false;

        white.enabled = fadeOutImg == white ? true : false;



        Color fadeOutStartColor = new Color(fadeOutImg.color.r, fadeOutImg.color.g, fadeOutImg.color.b, 1f);

        Color fadeOutEndColor = new Color(fadeOutImg.color.r, fadeOutImg.color.g, fadeOutImg.color.b, 0f);

        yield return StartCoroutine(ImageFading(fadeOutImg, fadeOutStartColor, fadeOutEndColor, fadeOutTime));



        CloseSelf();

    }





    /// <summary>

    /// 淡入淡出动画

    /// </summary>

    /// <param name="img">Image. 淡入淡出的UGUI Image</param>

    /// <param name="StartColor">Color. 淡出时透明度的开始值</param>

    /// <param name="EndColor">Color. 淡入时透明度的结束值</param>

    /// <param name="time">Float. 淡出时间</param>

    /// <returns></returns>

    IEnumerator ImageFading(Image img, Color StartColor, Color EndColor, float time) {

        float timeCount = 0f;

        // Alpha follows elapsed time divided by time. With time 1 and frames of 0.25 s it steps
        // through 0, 0.25, 0.5 and 0.75. A time of 0 or less skips the loop, and the end colour is
        // set at once.
        while (timeCount < time) {

            img.color = Color.Lerp(StartColor, EndColor, timeCount / time);

            timeCount += Time.deltaTime;

            yield return 0;

        }

        img.color = EndColor;

    }

}
