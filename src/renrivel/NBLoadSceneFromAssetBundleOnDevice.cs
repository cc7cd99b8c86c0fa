namespace renrivel
{
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Scene load on the device: the scene is looked up in the local bundle and loaded at once.
    /// </summary>
    public class NBLoadSceneFromAssetBundleOnDevice : NBLoadSceneFromAssetBundle
    {
        public NBLoadSceneFromAssetBundleOnDevice(string assetBundleName, string sceneName, LoadSceneMode mode)
        {
            NBAssetBundleManager.GetSingleton().LoadScene(assetBundleName, sceneName, mode);
        }
    }
}
