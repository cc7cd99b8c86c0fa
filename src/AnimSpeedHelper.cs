/*
 * Sets the playback speed of the Animator found on this object in Awake.
 */
using UnityEngine;

public class AnimSpeedHelper : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void ChangeSpeed(float speedDt)
    {
        anim.speed = speedDt;
    }
}
