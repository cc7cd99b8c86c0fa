/*
 * Hides a GameObject after a delay: a coroutine waits the given seconds, runs the callback, then
 * moves the object's transforms to the Invisible layer, reusing or adding the component.
 */
using System;
using System.Collections;
using UnityEngine;

public class AutoHideObject : MonoBehaviour
{
    private IEnumerator DestoryInTime(float time, Action destoryDelegate)
    {
        yield return new WaitForSeconds(time);
        destoryDelegate?.Invoke();
        GameUIUtil.SetTransformsLayer(transform, ResourceDef.Layer_ENUM.Invisible.ToString());
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    public static void SetAutoHide(GameObject obj, float time, Action destoryDelegate)
    {
        if (obj)
        {
            AutoHideObject autoHideObject = obj.GetComponent<AutoHideObject>();
            if (!autoHideObject)
            {
                autoHideObject = obj.AddComponent<AutoHideObject>();
            }
            if (autoHideObject)
            {
                // Each call starts another coroutine, so repeated calls on one object each fire
                // their own callback and hide.
                autoHideObject.StartCoroutine(autoHideObject.DestoryInTime(time, destoryDelegate));
            }
        }
    }
}
