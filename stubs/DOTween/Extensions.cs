// Stand-in for DOTween's extension methods (DG.Tweening): the shortcuts and settings the game uses.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        // Linear in x/z, numJumps up-and-down arcs of jumpPower on y (OutQuad up, back down), plus the y change to endValue.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // The snapping argument is ignored in this stub, unlike DOTween, which rounds the
            // tweened position to whole numbers when snapping is true.
            if (numJumps < 1) numJumps = 1;
            Vector3 start = Vector3.zero;
            Sequence s = new Sequence { target = target, duration = duration };
            s.onStart = () => start = target.position;
            s.apply = p =>
            {
                float legs = p * numJumps * 2f;
                int leg = Mathf.Min((int)legs, numJumps * 2 - 1);
                float u = legs - leg;
                float arc = jumpPower * Tween.Evaluate(Ease.OutQuad, leg % 2 == 0 ? u : 1f - u);
                float y = start.y + arc + Tween.Evaluate(Ease.OutQuad, p) * (endValue.y - start.y);
                target.position = new Vector3(start.x + (endValue.x - start.x) * p, y, start.z + (endValue.z - start.z) * p);
            };
            return DOTweenComponent.Add(s);
        }

        // Moves localPosition through random offsets (vibrato per second, shrinking when fadeOut) and back to where it started.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // This stub ignores randomness and snapping, unlike DOTween, where randomness sets how
            // much each shake direction may vary.
            int n = Mathf.Max(2, (int)(vibrato * duration));
            Vector3[] offsets = new Vector3[n + 1];
            for (int i = 1; i < n; i++)
            {
                Vector3 dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
                offsets[i] = dir * strength * (fadeOut ? 1f - (i - 1f) / (n - 1f) : 1f);
            }
            Vector3 start = Vector3.zero;
            Tweener tw = new Tweener { target = target, duration = duration, easeType = Ease.Linear };
            tw.onStart = () => start = target.localPosition;
            tw.apply = p =>
            {
                float f = p * n;
                int i = Mathf.Min((int)f, n - 1);
                target.localPosition = start + Vector3.Lerp(offsets[i], offsets[i + 1], f - i);
            };
            return DOTweenComponent.Add(tw);
        }
    }
}
