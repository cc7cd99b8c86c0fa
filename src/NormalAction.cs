/*
 * On trigger entry, switches the current role controller to its landing state.
 */
using UnityEngine;

public class NormalAction : BaseControlAction
{

    public override void ActionEnter()
    {
        if (CurRoleCtrl)
        {
            CurRoleCtrl.ToLanding();
        }
    }
    public override void Init()
    {
 
    }
}
