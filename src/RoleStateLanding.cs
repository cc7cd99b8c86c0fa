/*
 * Landing state. Entering sets ToLanding and leaving clears it. Each frame it writes 7 to
 * CurrState while layer 0 plays Landing.
 */
using UnityEngine;

/// <summary>
/// 角色落地状态
/// </summary>
public class RoleStateLanding : RoleStateBase
{
    public RoleStateLanding(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    public override void OnEnter()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToLanding.ToString(), true);
    }

    public override void OnUpdate()
    {
        CurrentAnimatorStateInfo = CurrRoleFSMMgr.CurrRoleCtrl.Animator.GetCurrentAnimatorStateInfo(0);
        if (CurrentAnimatorStateInfo.IsName(AnimatorName.Landing.ToString()))
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetInteger(AnimatorCondition.CurrState.ToString(), 7);
        }
    }

    /// <summary>
    /// Leaving clears only ToLanding and does not touch CurrState, which keeps its last written
    /// value.
    /// </summary>
    public override void OnLeave()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToLanding.ToString(), false);
    }
}
