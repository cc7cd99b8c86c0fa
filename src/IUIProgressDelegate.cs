/*
 * Animates one progress control: the Image fill if an image was given, otherwise the Slider value.
 * Passing a new phase restarts the tween from the current value. Each Update adds the frame time
 * to elapsed and lerps toward the phase value, so a caller must call it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves an Image fill or a Slider value to each phase's value over transformTime seconds.
/// </summary>
public class IUIProgressDelegate
{
    private readonly Image image;
    private readonly Slider slider;
    private readonly float transformTime;
    private IUIProgressDelegatePhase phase;
    private float from;
    private float elapsed;

    public IUIProgressDelegate(string key, Image image, float transformTime)
    {
        this.image = image;
        this.transformTime = transformTime;
    }

    public IUIProgressDelegate(string key, Slider slider, float transformTime)
    {
        this.slider = slider;
        this.transformTime = transformTime;
    }

    public bool CanMoveNext
    {
        get { return phase == null || elapsed >= transformTime; }
    }

    public void ResetStatus()
    {
        phase = null;
        Value = 0;
    }

    public void UpdateWithOnePhase(IUIProgressDelegatePhase curPhase)
    {
        if (curPhase != phase)
        {
            phase = curPhase;
            from = Value;
            elapsed = 0;
        }
        Update();
    }

    public void Update()
    {
        if (phase == null)
        {
            return;
        }
        elapsed += Time.deltaTime;
        // Lerp clamps t at 1, so the value stays on the target once elapsed passes transformTime.
        // A zero or negative time jumps straight to the target.
        Value = transformTime > 0 ? Mathf.Lerp(from, phase.value, elapsed / transformTime) : phase.value;
    }

    private float Value
    {
        get { return image != null ? image.fillAmount : slider.value; }
        set
        {
            if (image != null)
            {
                image.fillAmount = value;
            }
            else
            {
                slider.value = value;
            }
        }
    }
}
