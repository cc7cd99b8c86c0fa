// Stand-in only (no Unity counterpart): the frame loop the host calls (a quit tears the game down at the frame's end), and the engine's lists of live objects, coroutines and invokes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal class Invocation { internal MonoBehaviour owner; internal string method; internal double due; internal float repeat; }

        internal const double FrameTime = 1.0 / 60.0;
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, double time)> destroyQueue = new List<(Object, double)>();
        internal static double time, unscaledTime, fixedAccum;
        internal static int frameCount, fixedCount, tickSerial;
        internal static bool inFixed;

        public static bool quitRequested { get; internal set; }

        public static int Run(int frames)
        {
            int n = 0;
            for (; n < frames && !quitRequested; n++) Step();
            return n;
        }

        public static void Step()
        {
            Input.NextFrame();
            frameCount++;
            // Every step adds exactly FrameTime, one sixtieth of a second, scaled by
            // Time.timeScale; Unity takes frame time from the real clock.
            unscaledTime += FrameTime;
            time += FrameTime * Time.timeScale;
            AsyncOperation.Tick();
            Starts();
            fixedAccum += FrameTime * Time.timeScale;
            while (Time.fixedDeltaTime > 0f && fixedAccum >= Time.fixedDeltaTime - 1e-7)
            {
                fixedAccum -= Time.fixedDeltaTime;
                fixedCount++;
                inFixed = true;
                Broadcast("FixedUpdate");
                Physics.InternalFixedStep();
                Tick(Coroutine.Phase.Fixed);
                inFixed = false;
            }
            Broadcast("Update");
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || time < i.due - 1e-6) continue;
                if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
                if (!Messages.Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
            }
            Tick(Coroutine.Phase.Frame);
            Broadcast("LateUpdate");
            Tick(Coroutine.Phase.EndOfFrame);
            var due = destroyQueue.Where(d => d.time <= time + 1e-6).ToList();
            destroyQueue.RemoveAll(due.Contains);
            foreach (var d in due) if (d.obj) d.obj.DestroyNow();
            // As in Unity, a quit sends OnApplicationQuit, then destroys every object.
            if (!quitRequested) return;
            Broadcast("OnApplicationQuit");
            DestroyRoots();
        }

        static void DestroyRoots() { foreach (var g in gameObjects.ToArray()) if (g && g.transform.parent == null) g.DestroyNow(); }

        static bool Live(Component c, out Behaviour b)
        {
            b = c as Behaviour;
            return b != null && b.on && !b.destroyed && b.go.activeInHierarchy;
        }

        static void Starts()
        {
            foreach (var c in components.ToArray())
                if (Live(c, out var b) && !b.started && b.awoken) { b.started = true; Messages.Call(b, "Start"); }
        }

        static void Broadcast(string message)
        {
            foreach (var c in components.ToArray())
                if (Live(c, out var b) && b.started) Messages.Call(b, message);
        }

        // A coroutine steps at most once per tick; one whose child coroutine just ended resumes in the same tick.
        static void Tick(Coroutine.Phase phase)
        {
            tickSerial++;
            for (bool again = true; again;)
            {
                again = false;
                foreach (var c in coroutines.ToArray())
                {
                    if (c.done) continue;
                    bool ready;
                    try { ready = c.Ready(phase); }
                    catch (System.Exception e) { Debug.LogException(e); c.done = true; continue; }
                    if (ready) { c.Step(); again = true; }
                }
            }
            coroutines.RemoveAll(c => c.done);
        }

        public static void Reset()
        {
            DestroyRoots();
            gameObjects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            time = unscaledTime = fixedAccum = 0;
            frameCount = fixedCount = tickSerial = 0;
            inFixed = quitRequested = false;
            Time.timeScale = 1f;
            // Unity's default fixed timestep is 0.02 seconds; here it is reset to one frame, so at
            // timeScale 1 each Step runs exactly one FixedUpdate.
            Time.fixedDeltaTime = (float)FrameTime;
            Input.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Purchasing.StandInStore.Reset();
            Debug.logLines.Clear();
            Debug.SetDebugBuild(false);
            Physics.gravity = new Vector3(0f, -9.81f, 0f);
            Screen.SetResolution(1080, 1920, true);
            QualitySettings.SetQualityLevel(0);
            Application.targetFrameRate = -1;
            // Seeds with 0 on every reset, whereas Unity picks a random seed at startup.
            Random.InitState(0);
        }
    }
}
