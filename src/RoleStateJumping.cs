/*
 * Jumping state. Entering sets ToJumping and leaving clears it. Each frame it writes 6 to
 * CurrState while layer 0 plays Jumping.
 */
using UnityEngine;

/// <summary>
/// 角色跳跃状态
/// </summary>
public class RoleStateJumping : RoleStateBase
{
    public RoleStateJumping(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    public override void OnEnter()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToJumping.ToString(), true);
    }

    public override void OnUpdate()
    {
        // Until the Animator reaches Jumping, for example during the transition, CurrState keeps
        // whatever value was last written.
        CurrentAnimatorStateInfo = CurrRoleFSMMgr.CurrRoleCtrl.Animator.GetCurrentAnimatorStateInfo(0);
        if (CurrentAnimatorStateInfo.IsName(AnimatorName.Jumping.ToString()))
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetInteger(AnimatorCondition.CurrState.ToString(), 6);
        }
    }

    public override void OnLeave()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToJumping.ToString(), false);
    }
}
