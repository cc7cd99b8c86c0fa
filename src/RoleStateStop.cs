/*
 * Stop state. Entering sets ToStop and leaving clears it. Each frame it writes 8 to CurrState
 * while layer 0 plays Stop.
 */
using UnityEngine;

/// <summary>
/// 角色停止状态
/// </summary>
public class RoleStateStop : RoleStateBase
{
    public RoleStateStop(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    public override void OnEnter()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToStop.ToString(), true);
    }

    public override void OnUpdate()
    {
        CurrentAnimatorStateInfo = CurrRoleFSMMgr.CurrRoleCtrl.Animator.GetCurrentAnimatorStateInfo(0);
        // The state name comes from the enum member's name, so the Animator state has to be named
        // exactly Stop.
        if (CurrentAnimatorStateInfo.IsName(AnimatorName.Stop.ToString()))
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetInteger(AnimatorCondition.CurrState.ToString(), 8);
        }
    }

    public override void OnLeave()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToStop.ToString(), false);
    }
}
