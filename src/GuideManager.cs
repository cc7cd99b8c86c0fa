/*
 * Decides whether tutorial guides should start and shows the guide-hint widget. IsStartGuide
 * checks the player's passed-guide record, and the hint guide also needs level 1 on Easy to be
 * complete. OpenGuideHint loads UI_GuideHint asynchronously and points it at a target object. On
 * the last step it waits for that widget to be destroyed before recording the tutorial id as
 * passed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuideManager : MonoBehaviourSingleton<GuideManager>
{
    public const int GUIDE_OPERATION_ID = 0;
    public const int GUIDE_HINT_ID = 1;
    public const int GUIDE_FIRST_HINT = 2;

    public bool IsPassOperationGuide()
    {
        if (GameManager.Instance)
        {
            // Returns false when there is no GameManager instance; otherwise true once any passed
            // guide action has type PASS.
            if (GameManager.Instance.PassedGuideActions.Exists(c => c.guideType == GuideType.PASS))
            {
                return true;
            }
        }

        return false;
    }

    public bool IsStartGuide(int passedId)
    {
        bool isStart = !BaseObserver.GetSingleton<GameUser>().HasPassedGuide(passedId);
        switch (passedId)
        {
            case GUIDE_OPERATION_ID:
                break;
            case GUIDE_HINT_ID:
                // The hint guide starts only when it has not been passed and the level with type
                // id 1 is complete on Easy.
                isStart &= BaseObserver.GetSingleton<GameUser>().isLevelComplete(1, (int)LevelInfo.Difficulty.Easy);
                break;
        }

        return isStart;
    }

    public void OpenGuideHint(GameObject obj, int tutorialId, Vector2 offset = new Vector2(), bool isLastStep = false)
    {
        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<UITutorial>("UI/UI_GuideHint", string.Empty,
            delegate(UITutorial widget)
            {
                if (widget)
                {
                    widget.SetHintObj(obj, widget.bgImg,offset);
                }

                if (widget && isLastStep)
                {
                    widget.isLastStep = isLastStep;
                    widget.InitInfo();
                    // The tutorial id is saved only after the widget is gone, so a hint that is
                    // never closed is shown again next time.
                    StartCoroutine(waitUIClose(widget,
                        () => { BaseObserver.GetSingleton<GameUser>().SetPassedGuideId(new[] {tutorialId}); }));
                }
            }, false);
    }

    IEnumerator waitUIClose(IUIWidget widget, Action callBack)
    {
        // Unity's overloaded == reports a destroyed widget as null, so the wait ends once the
        // widget destroys itself.
        yield return new WaitUntil(() => widget == null);
        callBack?.Invoke();
    }
}
