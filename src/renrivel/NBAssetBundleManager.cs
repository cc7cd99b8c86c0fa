namespace renrivel
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using Object = UnityEngine.Object;

    public class NBAssetBundleManager : MonoBehaviour
    {
        public enum Status
        {
            Initialize,
            ProcessData,
            Completed,
        }

        private static string _PLATFORM_NAME = string.Empty;
        private static string _DOWNLOAD_SERVER_PATH = string.Empty;
        private static string _LOCAL_FILE_PATH = string.Empty;
        private static string _LOCAL_STREAM_PATH = string.Empty;
        private static NBAssetBundleManager _Manager = null;

        private const string FOLDER_ASSET_BUNDLE = "assetbundle/";
        private const string FILE_SERVER_PATH = "http://203.0.113.22:8000/MR_Version/";
        private const string FILE_MANIFEST = "manifest";
        private string hash_version;

		static public System.IO.FileStream OpenFileToWrite( string path )
        {
#if !UNITY_WEBPLAYER
            if( System.IO.File.Exists( path ) )
            {
                Debug.Log( "OpenFileToWrite Truncate " + path );
                return new System.IO.FileStream( path, System.IO.FileMode.Truncate, System.IO.FileAccess.Write );
            }
            else
            {
                Debug.Log( "OpenFileToWrite CreateNew " + path );
                return new System.IO.FileStream( path, System.IO.FileMode.CreateNew );
            }
#else
            return null;
#endif

        }
#region variables
        public NBAssetBundleVersionControl VersionManager { get; protected set; }
        private UnityEngine.AssetBundleManifest _AssetBundleManifest = null;
        private Dictionary<string, NBLoadedAssetBundle> _LoadedAssetBundles = new Dictionary<string, NBLoadedAssetBundle>();
        private Dictionary<string, string[]> _Dependencies = new Dictionary<string, string[]>();
        private Dictionary<string, NBAssetBundleLoadOperation> _AssetBundleLoadingOperations = new Dictionary<string, NBAssetBundleLoadOperation>();
#endregion

        public NBLoadedAssetBundle AddLoadedAssetBundle(string assetBundleName, AssetBundle bundle)
        {
            NBLoadedAssetBundle loadedAssetBundle = new NBLoadedAssetBundle(bundle);
            Debug.Log("AddLoadedAssetBundle : "+assetBundleName+","+loadedAssetBundle);
            _LoadedAssetBundles.Add(assetBundleName, loadedAssetBundle);
            return loadedAssetBundle;
        }

        public NBLoadedAssetBundle GetLoadedAssetBundle(string assetBundleName)
        {
            NBLoadedAssetBundle bundle = null;
            _LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
            if (bundle == null) return null;

            // No dependencies are recorded, only the bundle itself is required.
            string[] dependencies = null;
            if (!_Dependencies.TryGetValue(assetBundleName, out dependencies))
                return bundle;

            // Make sure all dependencies are loaded
            foreach (var dependency in dependencies)
            {
                NBLoadedAssetBundle dependentBundle;
                _LoadedAssetBundles.TryGetValue(dependency, out dependentBundle);
                if (dependentBundle == null)
                    return null;
            }

            return bundle;
        }

        public Status ManagerStatus
        {
            get;
            set;
        }

        static private string PLATFORM_NAME
        {
            get
            {
                return _PLATFORM_NAME;
            }
        }

        static public string DOWNLOAD_SERVER_PATH
        {
            get
            {
                return _DOWNLOAD_SERVER_PATH;
            }
        }

        static public string LOCAL_FILE_PATH
        {
            get
            {
                return _LOCAL_FILE_PATH;
            }
        }

        static public string LOCAL_STREAM_PATH
        {
            get
            {
                return _LOCAL_STREAM_PATH;
            }
        }
        static public NBAssetBundleManager GetSingleton()
        {
            if (_Manager == null)
            {
                GameObject obj = new GameObject("NBAssetBundleManager");
                _Manager = obj.AddComponent<NBAssetBundleManager>();
                DontDestroyOnLoad(obj);
            }

            return _Manager;
        }
        
		//リソースマネージャで最初に読むファイル
        public AssetBundleManifest AssetBundleManifestObject
        {
            get
            {
                return _AssetBundleManifest;
            }
            set
            {
                if (_AssetBundleManifest == null)
                {
                    _AssetBundleManifest = value;
                    UpdateDependencies();
                }
            }
        }

        private void UpdateDependencies()
        {
            Debug.Log("UpdateDependencies()");
            var assetbundles = AssetBundleManifestObject.GetAllAssetBundles();
            foreach (var assetbundle in assetbundles)
            {
                var dependencies = AssetBundleManifestObject.GetAllDependencies(assetbundle);
                if (dependencies != null && dependencies.Length > 0)
                {
                    string allDependency = string.Empty;
                    foreach (var dependency in dependencies)
                    {
                        allDependency += dependency + ",";
                    }
                    Debug.Log(assetbundle + ":" + allDependency);
                    _Dependencies.Add(assetbundle, dependencies);
                }
                else
                {
                    Debug.Log(assetbundle + "don't have dependencies");
                }
            }
        }

        public string[] GetDependencies(string name)
        {
            string[] dependencies = null;
            _Dependencies.TryGetValue(name, out dependencies);
            return dependencies;
        }

        protected string m_BaseDownloadingURL = string.Empty;

#region property
        public string BaseDownloadingURL
        {
            get
            {
                return m_BaseDownloadingURL;
            }

            set
            {
                if (!value.EndsWith("/"))
                {
                    value += "/";
                }
                m_BaseDownloadingURL = value;
            }
        }
#endregion

        static public string GenerateAssetBundleFileName(GameConfigAssetBundle Config, bool IsManifest=false)
        {
            if( IsManifest )
            {
                return new System.Text.StringBuilder().Append(Config.name).Append(".manifest").ToString();
            }
            return Config.name;
        }

        static public string GenerateAssetBundleFullFileName(GameConfigAssetBundle config, bool IsManifest = false)
        {
            string FileName = GenerateAssetBundleFileName(config, IsManifest);

            if ( config.type == ASSET_BUNDLE_TYPE.StreamPath )
            {
                return Path.Combine(LOCAL_STREAM_PATH, FileName);
            }
            else
            {
                return Path.Combine(LOCAL_FILE_PATH, FileName);
            }
        }

        static public string GenerateAssetBundleStreamPath(string assetBundleName)
        {
            return Path.Combine(LOCAL_STREAM_PATH, assetBundleName);
        }

        static string GetPlatformForAssetBundles(RuntimePlatform platform)
        {
            return platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android";
        }

        static public string GenerateAssetBundleDownloadUrl(string assetBundleName)
        {
            return  Path.Combine( DOWNLOAD_SERVER_PATH, assetBundleName);
        }

        static public string GenerateAssetBundleManifestDownloadUrl()
        {
            return Path.Combine( DOWNLOAD_SERVER_PATH, PLATFORM_NAME);
        }

        private void VersionSwitchCompleted()
        {
            Debug.Log("VersionSwitchCompleted");
            ManagerStatus = Status.Completed;
        }

        public void PreprocessData( string hash )
        {
            hash_version = hash;
			_PLATFORM_NAME = GetPlatformForAssetBundles(Application.platform);
            _DOWNLOAD_SERVER_PATH = new System.Text.StringBuilder().Append(System.Environment.GetEnvironmentVariable("ASSET_SERVER") ?? FILE_SERVER_PATH).Append(PLATFORM_NAME).Append('/').Append(hash_version).Append('/').ToString();
            _LOCAL_FILE_PATH = Path.Combine(Application.persistentDataPath, FOLDER_ASSET_BUNDLE);
            if (Application.platform == RuntimePlatform.Android)
            {
				_LOCAL_STREAM_PATH = Path.Combine(Application.streamingAssetsPath, GetPlatformForAssetBundles(Application.platform));
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
				_LOCAL_STREAM_PATH = Path.Combine(Application.streamingAssetsPath, GetPlatformForAssetBundles(Application.platform));
            }
            Debug.Log("_PLATFORM_NAME : " + _PLATFORM_NAME);
            Debug.Log("_DOWNLOAD_SERVER_PATH : " + _DOWNLOAD_SERVER_PATH);
            Debug.Log("_LOCAL_FILE_PATH : " + _LOCAL_FILE_PATH);
            Debug.Log("_LOCAL_STREAM_PATH : " + _LOCAL_STREAM_PATH);

            if (!Directory.Exists(LOCAL_FILE_PATH))
            {
                Directory.CreateDirectory(LOCAL_FILE_PATH);
            }

            VersionManager.Initialize();
        }

        void Awake()
        {
            ManagerStatus = Status.Initialize;

            VersionManager = this.gameObject.AddComponent<NBAssetBundleVersionControl>();
        }

        void Start()
        {
            StartCoroutine(Initialize());
        }

        IEnumerator Initialize()
        {
            // Brings the local bundles to the version PreprocessData named, when it ran.
            if (hash_version != null)
            {
                yield return StartCoroutine(VersionManager.Merge(hash_version, false, null));
            }
            yield return StartCoroutine(LoadMainManifest());
        }

        IEnumerator LoadMainManifest()
        {
            string manifesturl = GenerateAssetBundleManifestDownloadUrl();

            Debug.Log("LoadMainManifest() Begin Load Manifest File : " + manifesturl);

			WWW www = WWW.LoadFromCacheOrDownload(manifesturl, 0);
            while (!www.isDone)
            {
                yield return new WaitForFixedUpdate();
            }
            ManagerStatus = Status.Completed;//此时将状态置为Completed，开始加载主包。
            
			Debug.Log("LoadMainManifest() Begin Init Manifest File");

			if (www.error == null && www.assetBundle != null)
            {
                AssetBundleManifestObject = www.assetBundle.LoadAsset("AssetBundleManifest") as UnityEngine.AssetBundleManifest;
                www.assetBundle.Unload(false);
            }
            else
            {
                Debug.LogError("LoadMainManifest() Failed : " + manifesturl + " " + www.error);
            }
            www.Dispose();
        }

        void Update()
        {
            switch (ManagerStatus)
            {
                case Status.Initialize:
                    break;
                case Status.ProcessData:
                    break;
                case Status.Completed:
                    {
                        NBAssetBundleLoadOperation[] keys = new NBAssetBundleLoadOperation[_AssetBundleLoadingOperations.Count];
                        _AssetBundleLoadingOperations.Values.CopyTo(keys, 0);

                        foreach (var op in keys)
                        {
                            if (!op.Update())
                            {
                                _AssetBundleLoadingOperations.Remove(op.Config.name);
                            }
                        }
                        break;
                    }
            }           
        }
        
        public NBAssetBundleLoadOperation LoadAssetBundleAsync(string assetBundleName)
        {
            if (_LoadedAssetBundles.ContainsKey(assetBundleName))
                return null;

            NBAssetBundleLoadOperation operation = null;
            if (_AssetBundleLoadingOperations.TryGetValue(assetBundleName, out operation))
                return operation;

			operation = new NBAssetBundleLoadFromLocalFile (assetBundleName);
            operation.Load();
            _AssetBundleLoadingOperations.Add(assetBundleName, operation);

            return operation;
        }

        public NBLoadedAssetBundle LoadAssetBundle(string assetBundleName)
        {
            Debug.Log("LoadAssetBundle:" + assetBundleName);

            // A loaded bundle is taken as it is, also when one of its dependencies failed to load.
            NBLoadedAssetBundle bundle = null;
            _LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
            if (bundle != null)
            {
                bundle.m_ReferencedCount++;
                return bundle;
            }

            string[] dependencies = null;
            if (_Dependencies.TryGetValue(assetBundleName, out dependencies))
            {
                foreach (var dependency in dependencies)
                {
                    Debug.Log("LoadDependence:" + dependency);
                    LoadAssetBundle(dependency);
                }
            }

            // A downloaded or copied bundle is read from its local copy.
            GameConfigAssetBundle config = VersionManager.GetAssetBundleConfig(assetBundleName);
            string path = config != null && File.Exists(config.PathInLocalDisk) ? config.PathInLocalDisk : Path.Combine(LOCAL_STREAM_PATH, assetBundleName);

            Debug.Log("LoadFromLocalFile:" + assetBundleName + ":" + path);
            var assetBundle = AssetBundle.LoadFromFile(path);
            if (assetBundle != null)
            {
                Debug.Log("Success!!");
            }
            else
            {
                return null;
            }
            bundle = AddLoadedAssetBundle(assetBundleName, assetBundle);
            bundle.m_ReferencedCount++;

            return bundle;
        }

        public void UnloadAssetBundle(string assetBundleName)
        {
            NBLoadedAssetBundle bundle = null;
            _LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);

            if (bundle != null)
            {
                bundle.m_ReferencedCount--;
                if (bundle.m_ReferencedCount == 0)
                {
                    bundle.m_AssetBundle.Unload(false);
                    _LoadedAssetBundles.Remove(assetBundleName);
                }
            }

            string[] dependencies = null;
            if (bundle != null && bundle.m_ReferencedCount == 0 && _Dependencies.TryGetValue(assetBundleName, out dependencies))
            {
                foreach (var dependency in dependencies)
                {
                    UnloadAssetBundle(dependency);
                }
            }
        }

        public void ClearUselessAssetBundle()
        {
        }

        public T LoadAsset<T>(string assetBundleName, string assetName) where T : Object
        {
            Debug.Log("LoadAsset:" + typeof(T).Name+":"+assetBundleName+":"+assetName);

            try
            {
                NBLoadedAssetBundle bundle = LoadAssetBundle(assetBundleName);
                return bundle.m_AssetBundle.LoadAsset(assetName) as T;
            }catch (System.Exception)
            {
                GameUtil.LogError("LoadAsset", "LoadAsset:" + typeof(T).Name + ":" + assetBundleName + ":" + assetName);
            }
            return null;
        }
		
        public NBLoadAssetFromAssetBundle LoadAssetAsync(string assetBundleName, string assetName)
        {
            return new NBLoadAssetFromAssetBundleOnDevice(assetBundleName, assetName);
        }

        public void LoadScene(string assetBundleName, string sceneName, LoadSceneMode mode)
        {
            string realSceneName = string.Empty;
            NBLoadedAssetBundle assetBundle = LoadAssetBundle(assetBundleName);
            if (assetBundle == null) return ;
            sceneName = sceneName + ".unity";
            string[] scenes =  assetBundle.m_AssetBundle.GetAllScenePaths();
            if (scenes == null) return ;
            foreach (var scene in scenes)
            {
                if (scene.Contains(sceneName))
                {
                    realSceneName = Path.GetFileNameWithoutExtension(scene);
                }
            }
            if (!string.IsNullOrEmpty(realSceneName))
            {
                SceneManager.LoadScene(realSceneName, mode);
            }
        }

        public NBLoadSceneFromAssetBundle LoadSceneAsync(string assetBundleName, string sceneName, LoadSceneMode mode)
        {
            return new NBLoadSceneFromAssetBundleOnDevice(assetBundleName, sceneName, mode);
        }

        static public void DumpAssetBundleName(AssetBundle ab)
        {
            if (ab == null)
            {
                Debug.Log("DumpAssetBundleName(ab) Assetbundle Is NULL");
                return;
            }

            string [] assetNames = ab.GetAllAssetNames();
            if (assetNames != null)
            {
                Debug.Log("DumpAssetBundleName(ab) Count:" + assetNames.Length);
                foreach (var assetName in assetNames)
                {
                    Debug.Log(assetName);
                }
            }
            else
            {
                Debug.Log("DumpAssetBundleName(ab) Don't have Names");
            }
        }
    }
}
