// The game's servers replaced on this machine: Python's http.server on 127.0.0.1 over a temp folder the test writes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;

/// <summary>
/// Runs Python's http.server as a child process on a free loopback port, serving a fresh temp
/// folder, and points the ASSET_SERVER and DATA_SERVER environment variables at it. A test creates
/// the server, writes files under Root with Write, and reads Requests for the GET lines the server
/// logged. Dispose puts back the variables' earlier values, stops the process and deletes the
/// folder. Before any test runs, the module initializer sets each unset variable to a port that
/// nothing listens on, so code that reads them gets a refused connection.
/// </summary>
public sealed class LocalServer : IDisposable
{
    public const string AssetServer = "ASSET_SERVER";
    public const string DataServer = "DATA_SERVER";

    /// <summary>
    /// Each instance gets its own folder, so servers from different tests never share files.
    /// </summary>
    public readonly string Root = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
    public readonly string Url;
    readonly Process process;
    readonly List<string> requests = new List<string>();
    /// <summary>
    /// Field initializers run before the constructor body, so these hold the values from before the
    /// overwrite, which Dispose restores.
    /// </summary>
    readonly string assetBefore = Environment.GetEnvironmentVariable(AssetServer);
    readonly string dataBefore = Environment.GetEnvironmentVariable(DataServer);

    // No test reaches the servers' fixed addresses: unless a test starts a server, both point at a closed port here.
    [ModuleInitializer]
    internal static void PointServersHere()
    {
        // The port was free when picked and is then released. Nothing is started on it, so
        // connections to it are refused.
        string closed = "http://127.0.0.1:" + FreePort() + "/";
        // Only unset variables are filled, so values given from outside the test run take
        // precedence.
        if (Environment.GetEnvironmentVariable(AssetServer) == null) Environment.SetEnvironmentVariable(AssetServer, closed + "MR_Version/");
        if (Environment.GetEnvironmentVariable(DataServer) == null) Environment.SetEnvironmentVariable(DataServer, closed + "versions/");
    }

    static int FreePort()
    {
        // Port 0 lets the OS choose a free port. Reading it back and stopping hands that number to
        // the caller.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // Starts the server and points both settings at it, as MR_Version/ and versions/ under Root.
    public LocalServer()
    {
        Directory.CreateDirectory(Root);
        int port = FreePort();
        Url = "http://127.0.0.1:" + port + "/";
        // -u turns off Python's output buffering so log lines arrive as they are written, and
        // --bind keeps the server on loopback. http.server writes its request log to stderr, which
        // is why only ErrorDataReceived is recorded.
        ProcessStartInfo info = new ProcessStartInfo("python3", "-u -m http.server " + port + " --bind 127.0.0.1 --directory " + Root)
        {
            RedirectStandardError = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        process = Process.Start(info);
        process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (requests) requests.Add(e.Data); };
        process.BeginErrorReadLine();
        // Standard output is read but thrown away, which keeps its redirected pipe from filling
        // up.
        process.BeginOutputReadLine();
        // Polls up to 100 times at 50 ms, about five seconds, for the port to accept a connection.
        // If it never does, the constructor carries on anyway.
        for (int i = 0; i < 100 && !Accepts(port); i++) Thread.Sleep(50);
        Environment.SetEnvironmentVariable(AssetServer, Url + "MR_Version/");
        Environment.SetEnvironmentVariable(DataServer, Url + "versions/");
    }

    static bool Accepts(int port)
    {
        // Opening and at once closing a connection is enough to show the server is listening.
        try { using (new TcpClient("127.0.0.1", port)) return true; }
        catch (SocketException) { return false; }
    }

    public void Write(string path, byte[] data)
    {
        // The path is relative to Root, so "versions/VN.txt" is served at Url + "versions/VN.txt".
        // Missing folders are created first.
        string file = Path.Combine(Root, path);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, data);
    }

    public void Write(string path, string text)
    {
        Write(path, System.Text.Encoding.UTF8.GetBytes(text));
    }

    // The request lines of the server's log ("GET /versions/VN.txt HTTP/1.1" 200 -).
    public List<string> Requests
    {
        // Returns a filtered copy under the lock, because lines are added from the process's
        // reader thread.
        get { lock (requests) return requests.FindAll(l => l.Contains("\"GET ")); }
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable(AssetServer, assetBefore);
        Environment.SetEnvironmentVariable(DataServer, dataBefore);
        // The process is killed and waited for, so it is gone before the folder is deleted. A
        // delete that still throws IOException is ignored.
        process.Kill();
        process.WaitForExit();
        process.Dispose();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
