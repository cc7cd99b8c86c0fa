using UnityEngine;

/// <summary>
/// Holds the hint type for the tutorial; entering does nothing here.
/// </summary>
public class GuideAction : PlayerAction
{
    public GuideType guideType;
    public bool isHint;

    public override void ActionEnter()
    {
    }
}
