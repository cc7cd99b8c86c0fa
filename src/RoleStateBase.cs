using UnityEngine;

/// <summary>
/// 角色状态机 
/// </summary>
public class RoleStateBase
{
    /// <summary>
    /// Each state keeps its manager to reach the RoleCtrl Animator. The virtual hooks do nothing
    /// unless overridden.
    /// </summary>
    public RoleStateBase(RoleFSMMgr roleFsmMgr)
    {
        CurrRoleFSMMgr = roleFsmMgr;
    }

    public RoleFSMMgr CurrRoleFSMMgr { get; set; }

    /// <summary>
    /// 当前动画机状态
    /// </summary>
    public AnimatorStateInfo CurrentAnimatorStateInfo { get; set; }

    /// <summary>
    /// 进入状态
    /// </summary>
    public virtual void OnEnter()
    {
    }

    /// <summary>
    /// 状态中
    /// </summary>
    public virtual void OnUpdate()
    {
    }

    /// <summary>
    /// 离开状态
    /// </summary>
    public virtual void OnLeave()
    {
    }
}
