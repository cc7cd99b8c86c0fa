using ProtoBuf;

namespace hawk
{
    // Table row that no code reads; unknown fields are kept by the extension object.
    [ProtoContract(Name = @"GameConfigLanguage")]
    [System.Serializable]
    public class GameConfigLanguage : IExtensible
    {
        private IExtension extensionObject;
        public GameConfigLanguage() { }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
