/*
 * Protobuf-net row with two required ints, tags 1 and 2, used as the element type of
 * GameConfigInit.rewards.
 */
using ProtoBuf;

namespace hawk
{
    // A reward: typeId of a currency, vitality or item, and its amount.
    [ProtoContract(Name = @"GameConfigReward")]
    [System.Serializable]
    public class GameConfigReward : IExtensible
    {
        private int _typeId;
        private int _value;
        private IExtension extensionObject;
        public GameConfigReward() { }
        [ProtoMember(1, IsRequired = true, Name = @"typeId", DataFormat = DataFormat.TwosComplement)]
        public int typeId { get { return _typeId; } set { _typeId = value; } }
        /// <summary>
        /// TwosComplement varint: a negative amount is allowed but takes ten bytes on the wire.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"value", DataFormat = DataFormat.TwosComplement)]
        public int value { get { return _value; } set { _value = value; } }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
