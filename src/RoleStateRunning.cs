/*
 * Running state with the same behavior as RoleStateIdle. It sets ToRunning on enter and clears it
 * on leave. Each frame it writes 1 to CurrState while layer 0 plays Running.
 */
using UnityEngine;

/// <summary>
/// 角色奔跑状态
/// </summary>
public class RoleStateRunning : RoleStateBase
{
    public RoleStateRunning(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    public override void OnEnter()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToRunning.ToString(), true);
    }

    public override void OnUpdate()
    {
        // Uses the same code 1 as RoleStateIdle, so the Animator cannot tell the two apart.
        CurrentAnimatorStateInfo = CurrRoleFSMMgr.CurrRoleCtrl.Animator.GetCurrentAnimatorStateInfo(0);
        if (CurrentAnimatorStateInfo.IsName(AnimatorName.Running.ToString()))
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetInteger(AnimatorCondition.CurrState.ToString(), 1);
        }
    }

    public override void OnLeave()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToRunning.ToString(), false);
    }
}
