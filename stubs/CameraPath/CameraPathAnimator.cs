// Stand-in for Camera Path 3's CameraPathAnimator (global): play state and percentage as plain data; there is no path, so nothing moves.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
    public Transform orientationTarget;
    public Vector3 targetModeUp = Vector3.up;
    public float startPercent;
    public bool isPlaying { get; private set; }
    public float percentage { get; set; }

    public void Play() { isPlaying = true; }
    public void Pause() { isPlaying = false; }
    public void Seek(float value) { percentage = Mathf.Clamp01(value); }
}
