namespace renrivel
{
    using Object = UnityEngine.Object;

    /// <summary>
    /// Asset request on the device: done once the manager has its manifest (or gave up on it), so
    /// the bundle's dependencies are known; the bundle is then read from local files.
    /// </summary>
    public class NBLoadAssetFromAssetBundleOnDevice : NBLoadAssetFromAssetBundle
    {
        private readonly string assetBundleName;
        private readonly string assetName;

        public NBLoadAssetFromAssetBundleOnDevice(string assetBundleName, string assetName)
        {
            this.assetBundleName = assetBundleName;
            this.assetName = assetName;
        }

        public override bool IsDone()
        {
            return NBAssetBundleManager.GetSingleton().ManagerStatus == NBAssetBundleManager.Status.Completed;
        }

        public override T GetAsset<T>()
        {
            return NBAssetBundleManager.GetSingleton().LoadAsset<T>(assetBundleName, assetName);
        }
    }
}
