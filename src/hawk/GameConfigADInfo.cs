using ProtoBuf;

namespace hawk
{
    // Table row that no code reads; unknown fields are kept by the extension object.
    [ProtoContract(Name = @"GameConfigADInfo")]
    [System.Serializable]
    public class GameConfigADInfo : IExtensible
    {
        private IExtension extensionObject;
        public GameConfigADInfo() { }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
