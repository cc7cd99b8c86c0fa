/*
 * Right turn state. Entering sets ToRight and leaving clears it. Each frame it writes 5 to
 * CurrState while layer 0 plays TurnRight.
 */
using UnityEngine;

/// <summary>
/// 角色右转状态
/// </summary>
public class RoleStateTurnRight : RoleStateBase
{
    public RoleStateTurnRight(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    public override void OnEnter()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToRight.ToString(), true);
    }

    public override void OnUpdate()
    {
        CurrentAnimatorStateInfo = CurrRoleFSMMgr.CurrRoleCtrl.Animator.GetCurrentAnimatorStateInfo(0);
        // The state name comes from the enum member's name, so the Animator state has to be named
        // exactly TurnRight.
        if (CurrentAnimatorStateInfo.IsName(AnimatorName.TurnRight.ToString()))
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetInteger(AnimatorCondition.CurrState.ToString(), 5);
        }
    }

    public override void OnLeave()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToRight.ToString(), false);
    }
}
