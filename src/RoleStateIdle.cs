/*
 * State registered under Running. Entering sets the ToRunning flag and leaving clears it. Each
 * frame it writes 1 to CurrState while layer 0 is in the Running animator state.
 */
using UnityEngine;

/// <summary>
/// 角色待机状态
/// </summary>
public class RoleStateIdle : RoleStateBase
{
    public RoleStateIdle(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    public override void OnEnter()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToRunning.ToString(), true);
    }

    public override void OnUpdate()
    {
        // Only layer 0 of the Animator is checked; other layers have no effect here.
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
