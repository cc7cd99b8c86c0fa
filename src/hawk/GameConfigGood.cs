/*
 * Protobuf-net row of the shop goods table, with nine required fields, tags 1 to 9, each behind a
 * property over a private field. A good belongs to a shop through shopId, and its priceType
 * matches a GameConfigIAP typeId when it is sold as a store product. Unknown fields survive a
 * re-save through the extension object.
 */
using ProtoBuf;

namespace hawk
{
    // Shop goods; priceValue is text ("-1" for an ad- or store-priced good).
    [ProtoContract(Name = @"GameConfigGood")]
    [System.Serializable]
    public class GameConfigGood : IExtensible
    {
        private int _typeId;
        private int _shopId;
        private int _goodsId;
        private string _goodsName;
        private string _goodsIcon;
        private int _goodsAmount;
        private int _priceType;
        private string _priceValue;
        private bool _buyOnce;
        private IExtension extensionObject;
        public GameConfigGood() { }
        /// <summary>
        /// IsRequired makes protobuf-net write the field even when it is 0; TwosComplement encodes
        /// it as a plain varint, so a negative id takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"typeId", DataFormat = DataFormat.TwosComplement)]
        public int typeId { get { return _typeId; } set { _typeId = value; } }
        [ProtoMember(2, IsRequired = true, Name = @"shopId", DataFormat = DataFormat.TwosComplement)]
        public int shopId { get { return _shopId; } set { _shopId = value; } }
        [ProtoMember(3, IsRequired = true, Name = @"goodsId", DataFormat = DataFormat.TwosComplement)]
        public int goodsId { get { return _goodsId; } set { _goodsId = value; } }
        [ProtoMember(4, IsRequired = true, Name = @"goodsName", DataFormat = DataFormat.Default)]
        public string goodsName { get { return _goodsName; } set { _goodsName = value; } }
        [ProtoMember(5, IsRequired = true, Name = @"goodsIcon", DataFormat = DataFormat.Default)]
        public string goodsIcon { get { return _goodsIcon; } set { _goodsIcon = value; } }
        [ProtoMember(6, IsRequired = true, Name = @"goodsAmount", DataFormat = DataFormat.TwosComplement)]
        public int goodsAmount { get { return _goodsAmount; } set { _goodsAmount = value; } }
        [ProtoMember(7, IsRequired = true, Name = @"priceType", DataFormat = DataFormat.TwosComplement)]
        public int priceType { get { return _priceType; } set { _priceType = value; } }
        /// <summary>
        /// Stored as a string, so a numeric price has to be parsed before any arithmetic, and the
        /// "-1" marker checked first.
        /// </summary>
        [ProtoMember(8, IsRequired = true, Name = @"priceValue", DataFormat = DataFormat.Default)]
        public string priceValue { get { return _priceValue; } set { _priceValue = value; } }
        /// <summary>
        /// Required, so a false value is still written out.
        /// </summary>
        [ProtoMember(9, IsRequired = true, Name = @"buyOnce", DataFormat = DataFormat.Default)]
        public bool buyOnce { get { return _buyOnce; } set { _buyOnce = value; } }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
