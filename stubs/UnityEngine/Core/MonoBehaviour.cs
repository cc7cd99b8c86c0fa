// Stand-in for Unity's MonoBehaviour (UnityEngine): coroutines and Invoke, driven by PlayerLoop.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Messages.Find(GetType(), methodName, value != null, value);
            return Coroutine.Start(this, (IEnumerator)m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }
        public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
        public void StopCoroutine(string methodName) => Stop(c => c.method == methodName);
        public void StopAllCoroutines() => Stop(c => true);
        void Stop(System.Func<Coroutine, bool> which)
        {
            foreach (var c in PlayerLoop.coroutines) if (c.owner == (object)this && which(c)) c.done = true;
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            PlayerLoop.invokes.Add(new PlayerLoop.Invocation { owner = this, method = methodName, due = PlayerLoop.time + time, repeat = repeatRate });
        public void CancelInvoke() => PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this);
        public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);
        public bool IsInvoking() => PlayerLoop.invokes.Any(i => i.owner == (object)this);
        public bool IsInvoking(string methodName) => PlayerLoop.invokes.Any(i => i.owner == (object)this && i.method == methodName);

    }
}
