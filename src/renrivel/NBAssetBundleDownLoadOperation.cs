namespace renrivel
{
    using UnityEngine;

    /// <summary>
    /// Downloads one bundle from the file server to its place on disk, then records its version.
    /// </summary>
    public class NBAssetBundleDownLoadOperation
    {
        private readonly GameConfigAssetBundle config;
        private WWW www;

        public NBAssetBundleDownLoadOperation(GameConfigAssetBundle config)
        {
            this.config = config;
        }

        public void Load()
        {
            www = new WWW(NBAssetBundleManager.GenerateAssetBundleDownloadUrl(config.name));
        }

        /// <summary>
        /// True while downloading. A failed download is logged and leaves the old version in place.
        /// </summary>
        public bool Update()
        {
            if (!www.isDone)
            {
                return true;
            }
            if (www.error != null)
            {
                GameUtil.LogError("NBAssetBundleDownLoadOperation", config.name + ": " + www.error);
                return false;
            }
            using (System.IO.FileStream fs = NBAssetBundleManager.OpenFileToWrite(config.PathInLocalDisk))
            {
                fs.Write(www.bytes, 0, www.bytes.Length);
            }
            NBAssetBundleManager.GetSingleton().VersionManager.UpdateVersion(config);
            return false;
        }
    }
}
