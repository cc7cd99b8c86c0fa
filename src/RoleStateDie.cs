/*
 * Death state. Entering sets the ToDie flag and loads a death effect asynchronously under the
 * role. Once it loads, a coroutine on the role's controller detaches the effect at the role's
 * position and, one second later, moves the role onto the Invisible layer.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色死亡状态
/// </summary>
public class RoleStateDie : RoleStateBase
{
    public RoleStateDie(RoleFSMMgr roleFsmMgr) : base(roleFsmMgr)
    {
    }

    GameObject deadEffect;

    public override void OnEnter()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToDie.ToString(), true);
        GameUIUtil.setPrefebOnParentAsync(ResourceDef.EFFECT_ROLE_DEAD, CurrRoleFSMMgr.CurrRoleCtrl.transform, true,
            (GameObject obj) =>
            {
                deadEffect = obj;
                CurrRoleFSMMgr.CurrRoleCtrl.StartCoroutine(LoadEffect());
            });
    }

    public override void OnUpdate()
    {
        CurrentAnimatorStateInfo = CurrRoleFSMMgr.CurrRoleCtrl.Animator.GetCurrentAnimatorStateInfo(0);
        if (CurrentAnimatorStateInfo.IsName(AnimatorName.Die.ToString()))
        {
            CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetInteger(AnimatorCondition.CurrState.ToString(), 3);
        }
    }

    public override void OnLeave()
    {
        CurrRoleFSMMgr.CurrRoleCtrl.Animator.SetBool(AnimatorCondition.ToDie.ToString(), false);
    }

    IEnumerator LoadEffect()
    {
        // Unparenting with worldPositionStays keeps the effect in place. It then takes the role's
        // layer and position, so it stays visible where the role was after the role is hidden.
        deadEffect.transform.SetParent(null, true);
        GameUIUtil.SetTransformsLayer(deadEffect.transform, CurrRoleFSMMgr.CurrRoleCtrl.gameObject.layer);
        deadEffect.transform.position = CurrRoleFSMMgr.CurrRoleCtrl.transform.position;
        yield return new WaitForSeconds(1f);
        // The controller is a Unity object, so this check also catches one destroyed during the
        // one-second wait.
        if (CurrRoleFSMMgr != null && CurrRoleFSMMgr.CurrRoleCtrl != null)
            GameUIUtil.SetTransformsLayer(CurrRoleFSMMgr.CurrRoleCtrl.transform,
                ResourceDef.Layer_ENUM.Invisible.ToString());
        yield return 0;
    }
}
