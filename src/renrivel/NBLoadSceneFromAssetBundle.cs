namespace renrivel
{
    /// <summary>
    /// A scene load from a bundle.
    /// </summary>
    public abstract class NBLoadSceneFromAssetBundle
    {
    }
}
