/*
 * Standing state. Entering sets ToStand and leaving clears it. Each frame it writes 9 to CurrState
 * while layer 0 plays Stand.
 */
using UnityEngine;

/// <summary>
/// 角色站立状态
/// </summary>
public class RoleStateStand : RoleStateBase
{
    public RoleStateStand(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    public override void OnEnter()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToStand.ToString(), true);
    }

    public override void OnUpdate()
    {
        CurrentAnimatorStateInfo = CurrRoleFSMMgr.CurrRoleCtrl.Animator.GetCurrentAnimatorStateInfo(0);
        // The state name comes from the enum member's name, so the Animator state has to be named
        // exactly Stand.
        if (CurrentAnimatorStateInfo.IsName(AnimatorName.Stand.ToString()))
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetInteger(AnimatorCondition.CurrState.ToString(), 9);
        }
    }

    public override void OnLeave()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToStand.ToString(), false);
    }
}
