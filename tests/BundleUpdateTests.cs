// Asset-bundle versions and data updates from the local replacement of the servers, as the program joins them:
// NBAssetBundleManager's start merges the version PreprocessData names; the loading screen checks the data version.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using hawk;
using renrivel;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Checks how bundle versions are merged and how game data is updated, using files written on disk
/// and a LocalServer standing in for the servers. The tests write the local version file in the
/// game's binary format under the persistent path and serve version lists and bundles, which are
/// plain zips with entries named like Resources paths. They then call PreprocessData with a hash
/// and poll until the manager reaches a state. After that they inspect the local bundle folder, the
/// rewritten version file and what GameUIUtil loads. The data-version tests start the splash
/// instead, serve versions/VN.txt and a data bundle, and check the config, the language table, the
/// word filter and the DATA_VERSION pref.
/// </summary>
public class BundleUpdateTests : TestHost
{
    /// <summary>
    /// The folder the bundle manager reads and writes. The constructor creates it, so
    /// WriteLocalVersion and the direct file writes can assume it exists.
    /// </summary>
    readonly string localBundles;

    public BundleUpdateTests()
    {
        localBundles = Path.Combine(PersistentPath, "assetbundle");
        Directory.CreateDirectory(localBundles);
    }

    // A bundle: a zip of entries named as in Assets/Resources.
    static byte[] Bundle(params (string entry, byte[] data)[] entries)
    {
        MemoryStream ms = new MemoryStream();
        // leaveOpen is true so the stream can still be read after the archive is disposed. ToArray
        // is called only after disposal, because ZipArchive writes the central directory when it
        // is disposed.
        using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
        {
            foreach (var (entry, data) in entries)
            {
                using (Stream s = zip.CreateEntry(entry).Open())
                {
                    s.Write(data);
                }
            }
        }
        return ms.ToArray();
    }

    /// <summary>
    /// The text overload encodes the text as UTF-8 and makes a bundle with one entry.
    /// </summary>
    static byte[] Bundle(string entry, string text)
    {
        return Bundle((entry, Encoding.UTF8.GetBytes(text)));
    }

    // The local version file in the game's own format, with a file for each bundle.
    void WriteLocalVersion(string hash, params string[] lines)
    {
        // Layout: a length-prefixed hash string, an int count, then each entry through
        // GameConfigAssetBundle.WriteTo. Each listed bundle also gets a file named after
        // config.name, holding a "Local.txt" entry with its line, so every listed bundle exists on
        // disk.
        using (BinaryWriter bw = new BinaryWriter(File.Create(Path.Combine(localBundles, "assetbundleversion.abv"))))
        {
            bw.Write(hash);
            bw.Write(lines.Length);
            foreach (string line in lines)
            {
                GameConfigAssetBundle config = new GameConfigAssetBundle(line);
                config.WriteTo(bw);
                File.WriteAllBytes(Path.Combine(localBundles, config.name), Bundle("Local.txt", line));
            }
        }
    }

    (string hash, List<string> bundles) ReadLocalVersion()
    {
        // Mirrors WriteLocalVersion. Each entry is turned back into its text form, such as
        // "ui,1,FilePath", for comparison.
        using (BinaryReader br = new BinaryReader(File.OpenRead(Path.Combine(localBundles, "assetbundleversion.abv"))))
        {
            string hash = br.ReadString();
            int count = br.ReadInt32();
            List<string> bundles = new List<string>();
            for (int i = 0; i < count; i++)
            {
                bundles.Add(new GameConfigAssetBundle(br).ToString());
            }
            return (hash, bundles);
        }
    }

    static NBAssetBundleManager StartBundles(string hash)
    {
        NBAssetBundleManager manager = NBAssetBundleManager.GetSingleton();
        // PreprocessData only starts the merge and the manager is returned at once, so callers
        // poll for the result.
        manager.PreprocessData(hash);
        return manager;
    }

    [Fact]
    public void MergeDownloadsNewAndChangedBundlesDeletesDroppedOnesCopiesStreamOnesAndWritesTheVersion()
    {
        using LocalServer server = new LocalServer();
        WriteLocalVersion("A", "ui,1", "roadutil,1");
        // Local A lists ui 1 and roadutil 1. Server B lists ui 2, effects 1 and data 1 from
        // StreamPath. So ui changes, effects is new, roadutil is dropped and data is copied from
        // StreamingAssets.
        server.Write("MR_Version/Android/B/B.txt", "ui,2\neffects,1\ndata,1,StreamPath\n");
        server.Write("MR_Version/Android/B/ui", Bundle("UI/Title.txt", "new title"));
        byte[] effects = Bundle("Effects/Spark.txt", "spark");
        server.Write("MR_Version/Android/B/effects", effects);

        NBAssetBundleManager manager = StartBundles("B");
        // The hash switching to B marks the merge as finished.
        Assert.True(RunUntilInRealTime(() => manager.VersionManager.Hash == "B", 3000));

        Assert.False(File.Exists(Path.Combine(localBundles, "roadutil")));
        Assert.Equal(effects, File.ReadAllBytes(Path.Combine(localBundles, "effects")));
        Assert.Equal(File.ReadAllBytes(Path.Combine(RepoRoot, "Assets", "StreamingAssets", "Android", "data")), File.ReadAllBytes(Path.Combine(localBundles, "data")));
        (string hash, List<string> bundles) = ReadLocalVersion();
        Assert.Equal("B", hash);
        // A line with no location is written back as FilePath. The entries are sorted because the
        // written order is not asserted.
        Assert.Equal(new[] { "data,1,StreamPath", "effects,1,FilePath", "ui,2,FilePath" }, bundles.OrderBy(b => b));
        // The downloaded bundle is the one loaded.
        Assert.Equal("new title", GameUIUtil.getPrefeb<TextAsset>("UI/Title").text);
    }

    [Fact]
    public void UnchangedHashRequestsNoListAndKeepsTheLocalBundles()
    {
        using LocalServer server = new LocalServer();
        WriteLocalVersion("B", "ui,1");
        server.Write("MR_Version/Android/B/B.txt", "effects,1\n");

        StartBundles("B");
        // When the hashes match, the manager skips the list and goes straight to the manifest
        // request, which is used here as the sign that the version step is over.
        Assert.True(RunUntilInRealTime(() => server.Requests.Any(r => r.Contains("/Android/B/Android")), 3000));

        Assert.DoesNotContain(server.Requests, r => r.Contains("B.txt"));
        Assert.True(File.Exists(Path.Combine(localBundles, "ui")));
        Assert.False(File.Exists(Path.Combine(localBundles, "effects")));
        Assert.Equal(new[] { "ui,1,FilePath" }, ReadLocalVersion().bundles);
    }

    [Fact]
    public void FailedListDownloadLeavesTheLocalBundlesAndVersion()
    {
        using LocalServer server = new LocalServer();
        WriteLocalVersion("A", "ui,1");

        NBAssetBundleManager manager = StartBundles("B");
        // The list request fails, yet the manager still reaches Completed, and the hash, files and
        // version stay as they were.
        Assert.True(RunUntilInRealTime(() => server.Requests.Any(r => r.Contains("B.txt")) && manager.ManagerStatus == NBAssetBundleManager.Status.Completed, 3000));

        Assert.True(File.Exists(Path.Combine(localBundles, "ui")));
        Assert.Equal("A", manager.VersionManager.Hash);
        Assert.Equal("A", ReadLocalVersion().hash);
        Assert.Equal(new[] { "ui,1,FilePath" }, ReadLocalVersion().bundles);
    }

    [Fact]
    public void FailedCopyOfAStreamBundleWritesNothingAndKeepsTheVersion()
    {
        using LocalServer server = new LocalServer();
        WriteLocalVersion("A", "ui,1");
        // The "sounds" stream copy fails, so nothing is written: not even the unchanged ui line,
        // and the version stays A.
        server.Write("MR_Version/Android/B/B.txt", "ui,1\nsounds,1,StreamPath\n");

        StartBundles("B");
        Assert.True(RunUntilInRealTime(() => server.Requests.Any(r => r.Contains("/Android/B/Android")), 3000));

        Assert.False(File.Exists(Path.Combine(localBundles, "sounds")));
        Assert.Equal("A", ReadLocalVersion().hash);
        Assert.Equal(new[] { "ui,1,FilePath" }, ReadLocalVersion().bundles);
    }

    [Fact]
    public void ABundleThatFailedToLoadLoadsOnceItsFileIsWhole()
    {
        WriteLocalVersion("1", "effects,1");
        // The file holds text, not a zip, so the first load yields null.
        File.WriteAllText(Path.Combine(localBundles, "effects"), "cut short");
        StartBundles("1");
        Assert.Null(GameUIUtil.getPrefeb<TextAsset>("Effects/Spark"));

        File.WriteAllBytes(Path.Combine(localBundles, "effects"), Bundle("Effects/Spark.txt", "spark"));
        // After the file is made whole, the next load succeeds, so the failure was not kept.
        Assert.Equal("spark", GameUIUtil.getPrefeb<TextAsset>("Effects/Spark").text);
    }

    [Fact]
    public void AVersionFileCutShortCountsAsNoneAndTheStartGoesOn()
    {
        // An empty version file cannot be read, yet the start goes on. The file is then rewritten
        // with the hash "NULL".
        File.WriteAllBytes(Path.Combine(localBundles, "assetbundleversion.abv"), new byte[0]);

        StartSplash();
        Assert.True(RunUntilInRealTime(() => LoadingWentOn() && NBAssetBundleManager.GetSingleton().ManagerStatus == NBAssetBundleManager.Status.Completed, 3000));
        Assert.Equal("NULL", ReadLocalVersion().hash);
    }

    [Fact]
    public void AssetMissingFromResourcesLoadsFromItsBundleAlsoAsynchronously()
    {
        StartBundles("1");
        Assert.Null(Resources.Load<TextAsset>("Data/keyWords"));

        // The same word in the shipped list is found through both the synchronous and the
        // asynchronous bundle paths.
        Assert.Contains("赌博", GameUIUtil.getPrefeb<TextAsset>("Data/keyWords").text);
        NBLoadAssetFromAssetBundle request = GameUIUtil.getPrefebAsync("Data/keyWords");
        Assert.True(RunUntilInRealTime(request.IsDone, 3000));
        Assert.Contains("赌博", request.GetAsset<TextAsset>().text);
    }

    [Fact]
    public void ManifestFromTheServerLoadsABundlesDependenciesFirst()
    {
        using LocalServer server = new LocalServer();
        WriteLocalVersion("1", "effects,1");
        File.WriteAllBytes(Path.Combine(localBundles, "effects"), Bundle("Effects/Spark.txt", "spark"));
        // The manifest entry says effects depends on data, so loading an effects asset first loads
        // the data bundle, logs "LoadDependence:data" and leaves data loaded.
        server.Write("MR_Version/Android/1/Android", Bundle("AssetBundleManifest.txt", "effects: data\ndata:\n"));

        NBAssetBundleManager manager = StartBundles("1");
        Assert.True(RunUntilInRealTime(() => manager.AssetBundleManifestObject != null, 3000));

        Assert.Equal("spark", GameUIUtil.getPrefeb<TextAsset>("Effects/Spark").text);
        Assert.Contains("LoadDependence:data", Debug.logLines);
        Assert.NotNull(manager.GetLoadedAssetBundle("data"));
    }

    static bool LoadingWentOn()
    {
        // An open UIMain means the loading screen has finished its flow.
        return MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UIMain>() != null;
    }

    static GameConfigActorSound UpdatedSound()
    {
        // The row "updated" is added only by ServeDataVersion3, so this is non-null only once
        // version 3 has been applied.
        return MonoBehaviourSingleton<GameConfig>.GetSingleton().getActorSound("updated");
    }

    // A data bundle for version 3: the shipped config with one more row, a language table and a word list.
    static void ServeDataVersion3(LocalServer server)
    {
        server.Write("versions/VN.txt", "3");
        GameConfigAll config;
        using (FileStream fs = File.OpenRead(Path.Combine(RepoRoot, "Assets", "Resources", "GameConfig.bytes")))
        {
            // The shipped config is read with protobuf-net, the row is added and the config is
            // reserialized, so only that row differs.
            config = ProtoBuf.Serializer.Deserialize<GameConfigAll>(fs);
        }
        config.actorSounds.Add(new GameConfigActorSound { key = "updated", file = "updated" });
        MemoryStream ms = new MemoryStream();
        ProtoBuf.Serializer.Serialize(ms, config);
        // Replacing "\tOK\t" changes the text of the LB_YES entry to "Updated OK", as the update
        // test reads it back.
        string lang = File.ReadAllText(Path.Combine(RepoRoot, "Assets", "Resources", "Lang.txt")).Replace("\tOK\t", "\tUpdated OK\t");
        server.Write("versions/3/data", Bundle(("GameConfig.bytes", ms.ToArray()), ("Lang.txt", Encoding.UTF8.GetBytes(lang)), ("keyWords.txt", Encoding.UTF8.GetBytes("newword\n"))));
    }

    [Fact]
    public void NewerDataVersionReplacesConfigAndLanguageAndAddsToTheWordList()
    {
        using LocalServer server = new LocalServer();
        ServeDataVersion3(server);

        StartSplash();
        Assert.True(RunUntilInRealTime(() => UpdatedSound() != null, 3000));

        Assert.Equal("Updated OK", MonoBehaviourSingleton<LangProxy>.GetSingleton().getText("LB_YES"));
        SensitiveWordFilter filter = MonoBehaviourSingleton<SensitiveWordFilter>.GetSingleton();
        Assert.True(filter.ContainSenstiveWord("a newword here"));
        // The shipped word is still found next to the new one, so the update adds to the list
        // rather than replacing it.
        Assert.True(filter.ContainSenstiveWord("不要赌博"));
        Assert.Equal(3, PlayerPrefs.GetInt(GameUser.DATA_VERSION));
    }

    [Fact]
    public void TheSameDataVersionDownloadsNothing()
    {
        using LocalServer server = new LocalServer();
        ServeDataVersion3(server);
        // With the stored version already 3, only VN.txt is fetched.
        PlayerPrefs.SetInt(GameUser.DATA_VERSION, 3);

        StartSplash();
        Assert.True(RunUntilInRealTime(LoadingWentOn, 3000));

        Assert.Contains(server.Requests, r => r.Contains("VN.txt"));
        Assert.DoesNotContain(server.Requests, r => r.Contains("/3/data"));
        Assert.Null(UpdatedSound());
        Assert.Equal(3, PlayerPrefs.GetInt(GameUser.DATA_VERSION));
    }

    [Fact]
    public void DataServerErrorShowsItsDialogAndLoadingGoesOn()
    {
        using LocalServer server = new LocalServer();

        // The server serves nothing, so the version request gets a 404. Its text appears in the
        // dialog, and loading still reaches the menu with no update applied.
        StartSplash();
        Assert.True(RunUntilInRealTime(() => MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UIYesNo>() != null, 3000));
        UIYesNo dialog = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UIYesNo>();
        Assert.Equal("404 File not found", dialog.GetChildComponent<Text>(UIYesNo.DESC_TEXT).text);

        Assert.True(RunUntilInRealTime(LoadingWentOn, 3000));
        Assert.Null(UpdatedSound());
    }
}
