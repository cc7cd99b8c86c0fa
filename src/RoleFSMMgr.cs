/*
 * Finite state machine for a role. It keeps one state object per RoleStateEnum value and runs the
 * current state's OnUpdate each frame. On ChangeState it calls OnLeave on the old state and
 * OnEnter on the new one. The states reach the role's controller and Animator back through this
 * manager.
 */
using System.Collections.Generic;

public class RoleFSMMgr
{
    /// <summary>
    /// 获取角色控制器
    /// </summary>
    public RoleCtrl CurrRoleCtrl { get; set; }
    /// <summary>
    /// 获取当前状态
    /// </summary>
    public RoleStateEnum CurrentRoleStateEnum { get; set; }

    /// <summary>
    /// The state object whose OnUpdate runs each frame. ChangeState keeps it in step with
    /// CurrentRoleStateEnum.
    /// </summary>
    public RoleStateBase CurrentRoleState;

    /// <summary>
    /// 所有将用到的状态集
    /// </summary>
    public Dictionary<RoleStateEnum, RoleStateBase> RoleStateDic =
        new Dictionary<RoleStateEnum, RoleStateBase>();

    /// <summary>
    /// 角色状态机
    /// </summary>
    /// <param name="currRoleCtrl"></param>
    public RoleFSMMgr(RoleCtrl currRoleCtrl)
    {
        CurrRoleCtrl = currRoleCtrl;

        // Each state instance keeps this manager, and RoleStateIdle is registered under Running.
        // Afterwards the current state becomes the entry for the enum's default value, without
        // OnEnter. ChangeState ignores a request equal to the current enum, so asking for that
        // state first never runs its OnEnter.
        RoleStateDic[RoleStateEnum.Running] = new RoleStateIdle(this);
        RoleStateDic[RoleStateEnum.Jump] = new RoleStateJump(this);
        RoleStateDic[RoleStateEnum.Die] = new RoleStateDie(this);
        RoleStateDic[RoleStateEnum.TurnLeft] = new RoleStateTurnLeft(this);
        RoleStateDic[RoleStateEnum.TurnRight] = new RoleStateTurnRight(this);
        RoleStateDic[RoleStateEnum.Jumping] = new RoleStateJumping(this);
        RoleStateDic[RoleStateEnum.Landing] = new RoleStateLanding(this);
        RoleStateDic[RoleStateEnum.Stop] = new RoleStateStop(this);
        RoleStateDic[RoleStateEnum.Stand] = new RoleStateStand(this);
        RoleStateDic[RoleStateEnum.RunStart] = new RoleStateRunStart(this);

        //设置默认状态
        if (RoleStateDic.ContainsKey(CurrentRoleStateEnum))
            CurrentRoleState = RoleStateDic[CurrentRoleStateEnum];
    }


    /// <summary>
    /// 每帧更新
    /// </summary>
    public void OnUpdate()
    {
        // Null when the enum's default value had no registered entry, and no ChangeState has
        // happened since.
        if (CurrentRoleState != null)
        {
            CurrentRoleState.OnUpdate();
        }
    }

    /// <summary>
    /// 更改角色状态
    /// </summary>
    /// <param name="newState"></param>
    public void ChangeState(RoleStateEnum newState)
    {
        //目标状态 == 当前状态 
        if (CurrentRoleStateEnum == newState) return;

        //退出当前状态
        if (CurrentRoleState != null)
            CurrentRoleState.OnLeave();

        //改变状态
        CurrentRoleStateEnum = newState;
        // An unregistered value throws KeyNotFoundException here. By then the old state has
        // already run OnLeave and the enum has already changed.
        CurrentRoleState = RoleStateDic[CurrentRoleStateEnum];

        //进入目标状态
        CurrentRoleState.OnEnter();
    }
}
