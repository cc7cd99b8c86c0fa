// The host's part of the program: what Unity itself would do around the game (see README).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    // The intro clip's length in frames; its end event lets StartSplash activate the Splash scene.
    const int IntroFrames = 60;

    public static int Main(string[] args)
    {
        int frames = 1500;
        int at = Array.IndexOf(args, "--frames");
        if (at >= 0 && at + 1 < args.Length)
        {
            frames = int.Parse(args[at + 1]);
        }

        string root = AppContext.BaseDirectory;
        while (root != null && !File.Exists(Path.Combine(root, "Game.sln")))
        {
            root = Path.GetDirectoryName(root);
        }
        string persistent = Path.Combine(Path.GetTempPath(), "game-run");
        Directory.CreateDirectory(persistent);
        Application.SetPaths(persistent, Path.Combine(root, "Assets"), Path.Combine(root, "Assets", "StreamingAssets"));
        // The asset and data servers are this machine, where nothing listens on that port unless a server is started.
        if (Environment.GetEnvironmentVariable("ASSET_SERVER") == null)
        {
            Environment.SetEnvironmentVariable("ASSET_SERVER", "http://127.0.0.1:9/MR_Version/");
        }
        if (Environment.GetEnvironmentVariable("DATA_SERVER") == null)
        {
            Environment.SetEnvironmentVariable("DATA_SERVER", "http://127.0.0.1:9/versions/");
        }

        // Scenes have no content here: the host builds each scene's objects when it loads.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            Console.WriteLine("host: scene " + scene.name + " loaded");
            if (scene.name == "Splash")
            {
                new GameObject("AppMain").AddComponent<AppMain>();
            }
        };

        // The boot scene: the intro clip's object with StartSplash.
        GameObject intro = new GameObject("StartSplash");
        intro.AddComponent<AnimateEvent>();
        intro.AddComponent<StartSplash>();
        int ran = Run(Math.Min(IntroFrames, frames));
        if (!PlayerLoop.quitRequested && ran < frames)
        {
            intro.SendMessage("AnimateFinish");
            ran += Run(frames - ran);
        }

        Console.WriteLine("host: ran " + ran + " frames" + (PlayerLoop.quitRequested ? ", the game quit" : ""));
        if (PlayerLoop.quitRequested)
        {
            return 0;
        }
        Console.WriteLine("host: active scene " + SceneManager.GetActiveScene().name);
        Console.WriteLine("host: word filter ready = " + SensitiveWordFilter.isInited + ", language ready = " + LangProxy.isInited);
        foreach (UIUserItem item in UnityEngine.Object.FindObjectsOfType<UIUserItem>())
        {
            Console.WriteLine("host: top bar " + item.name + " " + item.curValue);
        }
        Console.WriteLine("host: " + Debug.logLines.Count + " log lines, AppMain.initFinish = " + AppMain.initFinish);
        UISystem ui = UnityEngine.Object.FindObjectOfType<UISystem>();
        if (ui != null)
        {
            foreach (UISystem.UISystemData widget in ui.WidgetList)
            {
                Console.WriteLine("host: open widget " + widget.Name + " (" + widget.Widget.GetType().Name + ")");
            }
        }
        return 0;
    }

    // Frames take some real time, as on a device, so downloads and worker threads move on between them.
    static int Run(int frames)
    {
        int n = 0;
        for (; n < frames && !PlayerLoop.quitRequested; n++)
        {
            PlayerLoop.Step();
            System.Threading.Thread.Sleep(1);
        }
        return n;
    }
}
