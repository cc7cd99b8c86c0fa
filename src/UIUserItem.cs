/*
 * Shows one user stat, either vitality or note currency, and for vitality also a countdown. Start
 * and Update both call SetValue and SetCountTime, so the display refreshes every frame, but text
 * is written only when the formatted value differs from curValue. Start also shows AddBtn only
 * when shopType is not -1 and makes it send an OpenPayListArg event carrying shopType.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class UIUserItem : IUIWidget {
    public UserInfo.ITEM_TYPE showType;
    public Text valueTxt;
    public Text countTxt;
    public Transform countGroup;

    public Button AddBtn;//音符充值UI添加按钮，用于拉起充值界面和体力加满时需要隐藏

    public string curValue = string.Empty;
    public int shopType = -1; // -1 不显示 0 体力 1 金币 2 钻石


    void Start() {
        SetValue();
        SetCountTime();

        if (AddBtn) {
            Show(AddBtn.gameObject, shopType != -1);
            if (shopType != -1) {
                // The click handler is added only when shopType is not -1; a hidden button gets no
                // handler.
                AddButtonOnClick(AddBtn, delegate () {
                    new OpenPayListArg(shopType).SendEvent();
                });
            }
        }
    }

    void Update() {
        SetValue();
        SetCountTime();
    }

    /// <summary>
    /// 根据主人公属性 设置体力 音符的值
    /// </summary>
    void SetValue() {
        string value = string.Empty;

        switch (showType) {
            // For this type the value stays empty and the widget is hidden on every frame; because
            // curValue also starts empty, the text is never written.
            case UserInfo.ITEM_TYPE.无:
                SetVisible(false);
                break;
            case UserInfo.ITEM_TYPE.体力:
                // Formats current over maximum vitality, for example "3/5".
                value = BaseObserver.GetSingleton<GameUser>().UserInfo.vitality + "/" + BaseObserver.GetSingleton<GameUser>().UserInfo.MaxVitality;
                break;
            case UserInfo.ITEM_TYPE.音符:
                value = BaseObserver.GetSingleton<GameUser>().UserInfo.GetCurrency(GameConfig.getConfig().constants.TYPE_NOTE).ToString();
                break;
        }
        // Comparing against curValue avoids setting the Text every frame when nothing has changed.
        if (curValue != value) {
            curValue = value;

            SetText(valueTxt, value);
        }

    }

    /// <summary>
    /// 设置倒计时
    /// </summary>
    void SetCountTime() {
        if (countTxt && countGroup) {
            long time = 0;
            string str = string.Empty;
            // Any type other than vitality leaves time at 0, which hides countGroup below.
            if (showType == UserInfo.ITEM_TYPE.体力) {
                if (BaseObserver.GetSingleton<GameUser>().HaveInfinityVitality())
                {
                    // The infinity time is divided by 1000 before formatting (90000 becomes 90),
                    // while the vitality time is passed on unchanged and uses a different
                    // formatter.
                    time = BaseObserver.GetSingleton<GameUser>().getInfinityTime() / 1000;
                    str = GameUtil.FormatTimeString(time);
                }
                else {
                    time = BaseObserver.GetSingleton<GameUser>().getVitalityTime();
                    str = GameUtil.GetTimeString(time);
                }
            }

            // A time of 0 hides the group and leaves the previous countdown text in place.
            Show(countGroup.gameObject, time != 0);
            if (time != 0) {
                SetText(countTxt, str);
            }
        }

    }

}
