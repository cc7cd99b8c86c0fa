/*
 * Runs the assigned finish callback once when the animation event calls UiAnimateFinish, then
 * clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAnimHelper : MonoBehaviour
{
    public VoidDelegate onAnimateFinish;
    public delegate void VoidDelegate();

    public void UiAnimateFinish()
    {
        if (onAnimateFinish != null)
        {
            onAnimateFinish();
        }
        onAnimateFinish = null;
    }


}
