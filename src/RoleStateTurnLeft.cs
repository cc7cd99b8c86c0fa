/*
 * Left turn state. Entering sets ToLeft and leaving clears it. Each frame it writes 4 to CurrState
 * while layer 0 plays TurnLeft.
 */
using UnityEngine;

/// <summary>
/// 角色左转状态
/// </summary>
public class RoleStateTurnLeft : RoleStateBase
{
    public RoleStateTurnLeft(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    public override void OnEnter()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToLeft.ToString(), true);
    }

    public override void OnUpdate()
    {
        CurrentAnimatorStateInfo = CurrRoleFSMMgr.CurrRoleCtrl.Animator.GetCurrentAnimatorStateInfo(0);
        // The state name comes from the enum member's name, so the Animator state has to be named
        // exactly TurnLeft.
        if (CurrentAnimatorStateInfo.IsName(AnimatorName.TurnLeft.ToString()))
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetInteger(AnimatorCondition.CurrState.ToString(), 4);
        }
    }

    public override void OnLeave()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToLeft.ToString(), false);
    }
}
