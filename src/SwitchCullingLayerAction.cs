/*
 * On entering, applies preset culling masks to the main camera, taken in Init, and to a target
 * light, optionally copying a template light's position, rotation, color and color temperature
 * onto that light, then turns the trigger check off.
 */
using UnityEngine;

public class SwitchCullingLayerAction : PlayerAction
{
    public Camera TargetCamera = null;
    public Light TargetLight = null;
    public LayerMask CameraCulling;
    public LayerMask LightCulling;

    public Light LightTemplete;

    public override void Init()
    {
        TargetCamera = Camera.main;
    }

    public override void ActionEnter()
    {
        if (TargetCamera)
        {
            TargetCamera.cullingMask = CameraCulling;
        }
        if (TargetLight)
        {
            TargetLight.cullingMask = LightCulling;
            if (LightTemplete != null)
            {
                TargetLight.transform.position = LightTemplete.transform.position;
                TargetLight.transform.rotation = LightTemplete.transform.rotation;
                TargetLight.color = LightTemplete.color;
                TargetLight.colorTemperature = LightTemplete.colorTemperature;
            }
        }
        isCheckTrigger = false;
    }
}
