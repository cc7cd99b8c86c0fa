/*
 * Jump start state. Entering sets ToJump and leaving clears it. Each frame it writes 2 to
 * CurrState while layer 0 plays JumpStart.
 */
using UnityEngine;

/// <summary>
/// 角色跳跃状态
/// </summary>
public class RoleStateJump : RoleStateBase
{
    public RoleStateJump(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    public override void OnEnter()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToJump.ToString(), true);
    }

    public override void OnUpdate()
    {
        // The 2 is written again on every frame the animator stays in JumpStart, not only on the
        // first one.
        CurrentAnimatorStateInfo = CurrRoleFSMMgr.CurrRoleCtrl.Animator.GetCurrentAnimatorStateInfo(0);
        if (CurrentAnimatorStateInfo.IsName(AnimatorName.JumpStart.ToString()))
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetInteger(AnimatorCondition.CurrState.ToString(), 2);
        }
    }

    public override void OnLeave()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToJump.ToString(), false);
    }
}
