namespace renrivel
{
    using Object = UnityEngine.Object;

    /// <summary>
    /// An asset request from a bundle: poll IsDone, then take the asset.
    /// </summary>
    public abstract class NBLoadAssetFromAssetBundle
    {
        public abstract bool IsDone();

        public abstract T GetAsset<T>() where T : Object;
    }
}
