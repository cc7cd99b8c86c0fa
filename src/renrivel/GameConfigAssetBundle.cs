namespace renrivel
{
    using System.IO;

    /// <summary>
    /// One bundle of a version list: a line "name,hash,type" of the server's list, or a record of
    /// the local version file. A line without a type is a downloaded bundle.
    /// </summary>
    public class GameConfigAssetBundle
    {
        public string name { get; set; }
        public string hash { get; set; }
        public ASSET_BUNDLE_TYPE type { get; set; }

        public GameConfigAssetBundle(string line)
        {
            string[] parts = line.Split(',');
            name = parts[0].Trim();
            hash = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            type = parts.Length > 2 ? (ASSET_BUNDLE_TYPE)System.Enum.Parse(typeof(ASSET_BUNDLE_TYPE), parts[2].Trim()) : ASSET_BUNDLE_TYPE.FilePath;
        }

        public GameConfigAssetBundle(BinaryReader reader)
        {
            name = reader.ReadString();
            hash = reader.ReadString();
            type = (ASSET_BUNDLE_TYPE)reader.ReadInt32();
        }

        /// <summary>
        /// The copy on disk, under the writable folder for both types.
        /// </summary>
        public string PathInLocalDisk
        {
            get { return Path.Combine(NBAssetBundleManager.LOCAL_FILE_PATH, name); }
        }

        public void WriteTo(BinaryWriter writer)
        {
            writer.Write(name);
            writer.Write(hash);
            writer.Write((int)type);
        }

        public void CopyFrom(GameConfigAssetBundle other)
        {
            name = other.name;
            hash = other.hash;
            type = other.type;
        }

        public override string ToString()
        {
            return name + "," + hash + "," + type;
        }
    }
}
