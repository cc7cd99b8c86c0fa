using ProtoBuf;

namespace hawk
{
    // Table row that no code reads; unknown fields are kept by the extension object.
    [ProtoContract(Name = @"GameConfigADUnit")]
    [System.Serializable]
    public class GameConfigADUnit : IExtensible
    {
        private IExtension extensionObject;
        public GameConfigADUnit() { }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
