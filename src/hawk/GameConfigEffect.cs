using ProtoBuf;

namespace hawk
{
    // Table row that no code reads; unknown fields are kept by the extension object.
    [ProtoContract(Name = @"GameConfigEffect")]
    [System.Serializable]
    public class GameConfigEffect : IExtensible
    {
        private IExtension extensionObject;
        public GameConfigEffect() { }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
