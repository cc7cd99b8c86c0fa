namespace renrivel
{
    using UnityEngine;

    /// <summary>
    /// A loaded bundle and the number of loads that hold it.
    /// </summary>
    public class NBLoadedAssetBundle
    {
        public AssetBundle m_AssetBundle;
        public int m_ReferencedCount;

        public NBLoadedAssetBundle(AssetBundle assetBundle)
        {
            m_AssetBundle = assetBundle;
            m_ReferencedCount = 0;
        }
    }
}
