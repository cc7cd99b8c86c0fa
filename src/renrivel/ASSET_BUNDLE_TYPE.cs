namespace renrivel
{
    /// <summary>
    /// Where a bundle comes from: shipped in StreamingAssets, or downloaded from the file server.
    /// </summary>
    public enum ASSET_BUNDLE_TYPE
    {
        StreamPath,
        FilePath,
    }
}
