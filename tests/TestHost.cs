// Test host: what the example does for a run, for one test at a time (the engine stand-in is global state).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestHost : IDisposable
{
    public static readonly string RepoRoot = FindRoot();
    protected readonly string PersistentPath;

    protected TestHost()
    {
        PlayerLoop.Reset();
        PersistentPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(PersistentPath);
        Application.SetPaths(PersistentPath, Path.Combine(RepoRoot, "Assets"), Path.Combine(RepoRoot, "Assets", "StreamingAssets", "Android"));
    }

    public virtual void Dispose()
    {
        PlayerLoop.Reset();
        try { Directory.Delete(PersistentPath, true); } catch (IOException) { }
    }

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
