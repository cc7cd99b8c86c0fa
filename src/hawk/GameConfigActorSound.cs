/*
 * Protobuf-net row of the sound table: three required fields, tags 1 to 3, each read and written
 * through a property over a private field. The extension object keeps any field this class does
 * not declare, so such data is not lost on a re-save.
 */
using ProtoBuf;

namespace hawk
{
    // A sound looked up by key; file is the clip path under UIAudios/.
    [ProtoContract(Name = @"GameConfigActorSound")]
    [System.Serializable]
    public class GameConfigActorSound : IExtensible
    {
        private string _key;
        private string _file;
        private bool _isLoop;
        private IExtension extensionObject;
        public GameConfigActorSound() { }
        /// <summary>
        /// The tag numbers are what the binary data stores, so renumbering makes existing config
        /// data land in the wrong properties.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"key", DataFormat = DataFormat.Default)]
        public string key { get { return _key; } set { _key = value; } }
        [ProtoMember(2, IsRequired = true, Name = @"file", DataFormat = DataFormat.Default)]
        public string file { get { return _file; } set { _file = value; } }
        [ProtoMember(3, IsRequired = true, Name = @"isLoop", DataFormat = DataFormat.Default)]
        public bool isLoop { get { return _isLoop; } set { _isLoop = value; } }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
