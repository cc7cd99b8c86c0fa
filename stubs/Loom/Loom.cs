// Stand-in for the Loom threading helper (global): RunAsync runs the action on a worker thread; an exception is logged, not thrown.
using System;
using System.Threading;
using UnityEngine;

public class Loom : MonoBehaviour
{
    public static Thread RunAsync(Action a)
    {
        Thread t = new Thread(() =>
        {
            try { a(); }
            catch (Exception e) { Debug.LogError(e.ToString()); }
        });
        t.IsBackground = true;
        t.Start();
        return t;
    }
}
