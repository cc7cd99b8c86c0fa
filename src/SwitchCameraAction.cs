/*
 * With a collider unit, a game manager and a camera path set, switches the game camera to that
 * path and stops trigger checks; otherwise the check stays armed.
 */
using UnityEngine;

public class SwitchCameraAction : PlayerAction
{
    public CameraPathAnimator cameraPathAnim = null;
    public override void ExcuteAction()
    {
        if (!colliderUnit)
        {
            return;
        }
        if (GameManager.Instance && cameraPathAnim)
        {
            GameManager.Instance.SwitchCamera(cameraPathAnim);
            isCheckTrigger = false;
        }
    }


    public override void Init()
    {
       
    }
}
