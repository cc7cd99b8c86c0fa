/*
 * Run start state. Entering sets ToRunStart and leaving clears it. Each frame it writes 10 to
 * CurrState while layer 0 plays RunStart.
 */
using UnityEngine;

/// <summary>
/// 角色起跑状态
/// </summary>
public class RoleStateRunStart : RoleStateBase
{
    public RoleStateRunStart(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    public override void OnEnter()
    {
        // Only entering checks for a null manager, controller or Animator. In that case it skips
        // setting the flag.
        if (CurrRoleFSMMgr != null && CurrRoleFSMMgr.CurrRoleCtrl != null && CurrRoleFSMMgr.CurrRoleCtrl.Animator != null)
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToRunStart.ToString(), true);
        }
    }

    public override void OnUpdate()
    {
        CurrentAnimatorStateInfo = CurrRoleFSMMgr.CurrRoleCtrl.Animator.GetCurrentAnimatorStateInfo(0);
        if (CurrentAnimatorStateInfo.IsName(AnimatorName.RunStart.ToString()))
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetInteger(AnimatorCondition.CurrState.ToString(), 10);
        }
    }

    public override void OnLeave()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToRunStart.ToString(), false);
    }
}
