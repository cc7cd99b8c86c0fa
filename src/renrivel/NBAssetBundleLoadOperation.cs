namespace renrivel
{
    /// <summary>
    /// A bundle load that the manager polls: Load starts it, Update returns false once it is done.
    /// </summary>
    public abstract class NBAssetBundleLoadOperation
    {
        public GameConfigAssetBundle Config { get; protected set; }

        public abstract void Load();

        public abstract bool Update();
    }
}
