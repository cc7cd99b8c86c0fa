using ProtoBuf;

namespace hawk
{
    // Table row that no code reads; unknown fields are kept by the extension object.
    [ProtoContract(Name = @"GameConfigPlayerName")]
    [System.Serializable]
    public class GameConfigPlayerName : IExtensible
    {
        private IExtension extensionObject;
        public GameConfigPlayerName() { }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
