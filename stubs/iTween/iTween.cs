// Stand-in for iTween (the project's extended copy, global namespace): each tween is an iTween component on its object that runs in Update with scaled time, applies its ease, and at the end sends `oncomplete` to its target and removes itself.
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these five curves exist here, while iTween also offers others such as quadratic, cubic,
    /// elastic, bounce, spring and punch.
    /// </summary>
    public enum EaseType { easeOutSine, easeInOutSine, easeOutExpo, linear, easeOutBack }

    private enum Kind { Move, MovePath, Rotate, RotateBy, Scale }

    private Kind kind;
    private Vector3 from, to;
    private Vector3[] path, points;
    private float time, elapsed;
    private EaseType easeType = EaseType.easeOutExpo;
    private string oncomplete;
    private GameObject oncompletetarget;
    private bool isPaused, isDone;

    public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, Kind.Move, position, time, EaseType.easeOutExpo); }
    public static void MoveTo(GameObject target, Vector3 position, float time, EaseType easeType) { Launch(target, Kind.Move, position, time, easeType); }
    public static void MoveTo(GameObject target, Vector3 position, float time, string oncomplete, GameObject oncompletetarget, EaseType easeType) { Launch(target, Kind.Move, position, time, easeType, oncomplete, oncompletetarget); }
    public static void MoveTo(GameObject target, float time, Vector3[] path, EaseType easeType) { Launch(target, Kind.MovePath, Vector3.zero, time, easeType, null, null, path); }

    // As in iTween, the amount is in whole turns (x360 degrees), turned in self space.
    public static void RotateBy(GameObject target, Vector3 amount, float time) { Launch(target, Kind.RotateBy, amount * 360f, time, EaseType.easeOutExpo); }
    public static void RotateTo(GameObject target, Vector3 rotation, float time, EaseType easeType) { Launch(target, Kind.Rotate, rotation, time, easeType); }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Launch(target, Kind.Scale, scale, time, EaseType.easeOutExpo); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time, EaseType easeType) { Launch(target, Kind.Scale, scale, time, easeType); }
    public static void ScaleTo(GameObject target, Vector3 scale, float time, string oncomplete, GameObject oncompletetarget) { Launch(target, Kind.Scale, scale, time, EaseType.easeOutExpo, oncomplete, oncompletetarget); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) { t.isDone = true; Destroy(t); }
    }

    public static void Pause(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.isPaused = true; }
    public static void Resume(GameObject target) { foreach (iTween t in target.GetComponents<iTween>()) t.isPaused = false; }

    // iTween's conflict check: a running tween of the same type and method is replaced, unless it is identical, in which case the new one is dropped.
    private static void Launch(GameObject target, Kind kind, Vector3 to, float time, EaseType easeType, string oncomplete = null, GameObject oncompletetarget = null, Vector3[] path = null)
    {
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.isDone || (old.kind == Kind.MovePath ? Kind.Move : old.kind) != (kind == Kind.MovePath ? Kind.Move : kind)) continue;
            if (old.kind == kind && old.to == to && old.time == time && old.easeType == easeType && old.oncomplete == oncomplete
                && (object)old.oncompletetarget == oncompletetarget && old.path == path) return;
            old.isDone = true;
            Destroy(old);
        }
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.to = to;
        t.time = time;
        t.easeType = easeType;
        t.oncomplete = oncomplete;
        t.oncompletetarget = oncompletetarget;
        t.path = path;
    }

    private void Start()
    {
        switch (kind)
        {
            case Kind.Move: from = transform.position; break;
            case Kind.Rotate:
                from = transform.eulerAngles;
                to = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
                break;
            case Kind.Scale: from = transform.localScale; break;
            case Kind.MovePath:
                // Starts from the current position when it is off the path, and pads both ends for the Catmull-Rom spline.
                bool plotStart = transform.position != path[0];
                int n = path.Length + (plotStart ? 1 : 0);
                points = new Vector3[n + 2];
                if (plotStart) points[1] = transform.position;
                path.CopyTo(points, plotStart ? 2 : 1);
                points[0] = points[1] + (points[1] - points[2]);
                points[n + 1] = points[n] + (points[n] - points[n - 1]);
                break;
        }
    }

    private void Update()
    {
        if (isPaused || isDone) return;
        float last = Ease(Mathf.Min(elapsed / Mathf.Max(time, 1e-6f), 1f));
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Min(elapsed / time, 1f) : 1f;
        float e = Ease(t);
        switch (kind)
        {
            case Kind.Move: transform.position = Vector3.LerpUnclamped(from, to, e); break;
            case Kind.MovePath: transform.position = Interp(points, Mathf.Clamp01(e)); break;
            case Kind.Rotate: transform.eulerAngles = Vector3.LerpUnclamped(from, to, e); break;
            case Kind.RotateBy: transform.Rotate(to * (e - last), Space.Self); break;
            case Kind.Scale: transform.localScale = Vector3.LerpUnclamped(from, to, e); break;
        }
        if (t < 1f) return;
        isDone = true;
        GameObject receiver = (object)oncompletetarget == null ? gameObject : oncompletetarget;
        if (!string.IsNullOrEmpty(oncomplete) && receiver != null) receiver.SendMessage(oncomplete, null, SendMessageOptions.DontRequireReceiver);
        Destroy(this);
    }

    private float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.linear: return t;
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
            case EaseType.easeOutBack: t -= 1f; return t * t * (2.70158f * t + 1.70158f) + 1f;
            default: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        }
    }

    private static Vector3 Interp(Vector3[] pts, float t)
    {
        int sections = pts.Length - 3;
        int cur = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
        float u = t * sections - cur;
        Vector3 a = pts[cur], b = pts[cur + 1], c = pts[cur + 2], d = pts[cur + 3];
        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }
}
