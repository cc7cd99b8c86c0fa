using UnityEngine;

/// <summary>
/// A tutorial piece on the road: while the operation guide is not passed, entering it records the piece
/// and, for any type but PASS, opens the operation guide with its hint.
/// </summary>
public class GuideAction : PlayerAction
{
    public GuideType guideType;
    public bool isHint;

    public override void ActionEnter()
    {
        if (MonoBehaviourSingleton<GuideManager>.GetSingleton().IsStartGuide(GuideManager.GUIDE_OPERATION_ID))
        {
            GameManager.Instance.PassedGuideActions.Add(this);
            if (guideType != GuideType.PASS)
            {
                MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UIGuideOperation>(ResourceDef.UI_GUIDEOPERATION).Init(guideType, isHint);
            }
        }
    }
}
