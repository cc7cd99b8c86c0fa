/*
 * Holds a rotation angle for a control action whose execution returns early unless a collider unit
 * is present.
 */
using UnityEngine;

public class RotateAction : BaseControlAction
{
    /// <summary>
    /// 角度
    /// </summary>
    public float angle = 0;
    public override void ExcuteAction()
    {
        if (!colliderUnit)
        {
            return;
        }
        if (IsMouseDown())
        {

        }
    }

    public override void Init()
    {

    }
}
