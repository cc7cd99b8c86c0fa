/*
 * Protobuf-net row of the store product table: three required fields, tags 1 to 3, behind
 * properties over private fields, with unknown fields kept by the extension object.
 */
using ProtoBuf;

namespace hawk
{
    // A store product: typeId is the priceType of its goods, price the shown price.
    [ProtoContract(Name = @"GameConfigIAP")]
    [System.Serializable]
    public class GameConfigIAP : IExtensible
    {
        private int _typeId;
        private string _an_sku;
        private string _price;
        private IExtension extensionObject;
        public GameConfigIAP() { }
        /// <summary>
        /// Matched against GameConfigGood.priceType to find the product that prices a good.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"typeId", DataFormat = DataFormat.TwosComplement)]
        public int typeId { get { return _typeId; } set { _typeId = value; } }
        [ProtoMember(2, IsRequired = true, Name = @"an_sku", DataFormat = DataFormat.Default)]
        public string an_sku { get { return _an_sku; } set { _an_sku = value; } }
        /// <summary>
        /// Text as shown to the user; nothing here parses it.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"price", DataFormat = DataFormat.Default)]
        public string price { get { return _price; } set { _price = value; } }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
