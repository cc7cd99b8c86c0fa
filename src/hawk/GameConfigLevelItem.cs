/*
 * Protobuf-net row of the level item table: four required fields, tags 1 to 4, behind properties
 * over private fields. A level's items at one difficulty are the rows whose sceneId and difficulty
 * both match.
 */
using ProtoBuf;

namespace hawk
{
    // A collectible item of one level (sceneId = GameConfigScene.typeId) and difficulty.
    [ProtoContract(Name = @"GameConfigLevelItem")]
    [System.Serializable]
    public class GameConfigLevelItem : IExtensible
    {
        private int _typeId;
        private int _sceneId;
        private int _difficulty;
        private string _prefab;
        private IExtension extensionObject;
        public GameConfigLevelItem() { }
        [ProtoMember(1, IsRequired = true, Name = @"typeId", DataFormat = DataFormat.TwosComplement)]
        public int typeId { get { return _typeId; } set { _typeId = value; } }
        /// <summary>
        /// Holds a GameConfigScene.typeId, so it links to the scene table, not to this table's own
        /// typeId.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"sceneId", DataFormat = DataFormat.TwosComplement)]
        public int sceneId { get { return _sceneId; } set { _sceneId = value; } }
        [ProtoMember(3, IsRequired = true, Name = @"difficulty", DataFormat = DataFormat.TwosComplement)]
        public int difficulty { get { return _difficulty; } set { _difficulty = value; } }
        /// <summary>
        /// Plain text; not checked or resolved here.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"prefab", DataFormat = DataFormat.Default)]
        public string prefab { get { return _prefab; } set { _prefab = value; } }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
