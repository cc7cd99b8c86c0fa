using System.Diagnostics;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzTmpProbe
{
    readonly ITestOutputHelper o;
    public ZzTmpProbe(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Probe()
    {
        using LocalServer server = new LocalServer();
        server.Write("a", "hi");
        for (int i = 0; i < 5; i++)
        {
            var sw = Stopwatch.StartNew();
            WWW w = new WWW(server.Url + "a");
            while (!w.isDone) System.Threading.Thread.Sleep(1);
            o.WriteLine(i + ": " + sw.ElapsedMilliseconds + " " + w.error + " " + w.text);
        }
        System.Threading.ThreadPool.GetMinThreads(out int a, out int b); o.WriteLine("min " + a + " " + b + " avail " + System.Threading.ThreadPool.ThreadCount);
        var sw2 = Stopwatch.StartNew();
        WWW[] ws = { new WWW(server.Url + "a"), new WWW(server.Url + "a"), new WWW(server.Url + "a") };
        foreach (var w in ws) while (!w.isDone) System.Threading.Thread.Sleep(1);
        o.WriteLine("3 parallel: " + sw2.ElapsedMilliseconds);
        for (int k = 0; k < 3; k++) {
        sw2 = Stopwatch.StartNew();
        ws = new WWW[] { new WWW(server.Url + "a"), new WWW(server.Url + "a"), new WWW(server.Url + "a") };
        foreach (var w in ws) while (!w.isDone) System.Threading.Thread.Sleep(1);
        o.WriteLine("3 parallel again: " + sw2.ElapsedMilliseconds + " threads " + System.Threading.ThreadPool.ThreadCount); }
    }
}
