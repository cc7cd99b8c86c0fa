// Stand-in for Unity's Coroutine and yield instructions (UnityEngine): an IEnumerator stepped by PlayerLoop by what it yields.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Frame, Fixed, EndOfFrame }
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object wait;
        Phase phase;
        int mark, serial;
        double until;

        Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: routine is null"); return null; }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            PlayerLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || done) { done = true; return; }
            wait = routine.Current;
            phase = wait is WaitForFixedUpdate ? Phase.Fixed : wait is WaitForEndOfFrame ? Phase.EndOfFrame : Phase.Frame;
            mark = phase == Phase.Fixed ? PlayerLoop.fixedCount : Time.frameCount;
            serial = PlayerLoop.tickSerial;
            if (wait is WaitForSeconds w) until = PlayerLoop.time + w.seconds;
            else if (wait is IEnumerator e && !(wait is CustomYieldInstruction)) wait = owner.StartCoroutine(e);
        }

        internal bool Ready(Phase now)
        {
            if (now != phase || serial >= PlayerLoop.tickSerial) return false;
            if (phase == Phase.Fixed) return PlayerLoop.fixedCount > mark;
            if (phase == Phase.EndOfFrame) return true;
            if (Time.frameCount <= mark) return false;
            switch (wait)
            {
                case WaitForSeconds _: return PlayerLoop.time >= until - 1e-6;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
}
