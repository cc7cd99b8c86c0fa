// Stand-in for Unity's MonoBehaviour (UnityEngine): coroutines and Invoke, driven by PlayerLoop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);
        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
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

    }
}
