// Stand-in for DOTween (DG.Tweening): tweens advance each frame with scaled time through a hidden driver object, apply their ease and call OnComplete at the end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InQuad, OutQuad }

    public abstract class Tween
    {
        internal Component target;
        internal float duration;
        internal Ease easeType = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action onStart;
        internal Action<float> apply;
        private float elapsed;
        private bool started;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                default: return -t * (t - 2f);
            }
        }

        // Returns false once the tween is over (completed, or its target destroyed).
        internal bool Step(float dt)
        {
            if (target == null) return false;
            if (!started) { started = true; if (onStart != null) onStart(); }
            elapsed += dt;
            float t = duration > 0f ? Mathf.Min(elapsed / duration, 1f) : 1f;
            apply(Evaluate(easeType, t));
            if (t < 1f) return true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    public sealed class Tweener : Tween { }

    public sealed class Sequence : Tween { }

    // The hidden driver: one object kept across scenes, made on first use.
    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                bool alive;
                try { alive = t.Step(Time.deltaTime); }
                catch (Exception e) { Debug.LogError(e.ToString()); alive = false; }
                if (!alive) tweens.Remove(t);
            }
        }
    }
}
