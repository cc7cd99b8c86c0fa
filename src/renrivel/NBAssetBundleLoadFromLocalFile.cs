namespace renrivel
{
    /// <summary>
    /// Loads a bundle shipped in StreamingAssets; the file read is done within Load.
    /// </summary>
    public class NBAssetBundleLoadFromLocalFile : NBAssetBundleLoadOperation
    {
        public NBAssetBundleLoadFromLocalFile(string assetBundleName)
        {
            Config = new GameConfigAssetBundle(assetBundleName) { type = ASSET_BUNDLE_TYPE.StreamPath };
        }

        public override void Load()
        {
            NBAssetBundleManager.GetSingleton().LoadAssetBundle(Config.name);
        }

        public override bool Update()
        {
            return false;
        }
    }
}
