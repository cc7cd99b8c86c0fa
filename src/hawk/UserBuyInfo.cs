/*
 * Records one purchase of the user as two optional integers, a shop type and a shop id, for
 * protobuf-net. Each is stored in a nullable field, so "not set" differs from zero. The getter
 * falls back to 0, the Specified property reports presence, and the ShouldSerialize and Reset
 * methods let the serializer skip unset members and clear them.
 */
namespace hawk
{
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [ProtoBuf.ProtoContract(Name="UserBuyInfo")]
    [System.Serializable()]
    public class UserBuyInfo : ProtoBuf.IExtensible
    {
        private int? _shopType;
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name="shopType", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int shopType
        {
            get { return _shopType ?? default(int); }
            set { _shopType = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool shopTypeSpecified
        {
            get { return _shopType != null; }
            // Changes the field only when presence would flip. Setting true on an unset field
            // stores 0, and setting false on a set field nulls it. Any other call leaves the value
            // as it is.
            set { if (value == (_shopType == null)) _shopType = value ? this.shopType : (int?)null; }
        }
        private bool ShouldSerializeshopType() { return shopTypeSpecified; }
        private void ResetshopType() { shopTypeSpecified = false; }

        private int? _shopId;
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name="shopId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int shopId
        {
            get { return _shopId ?? default(int); }
            set { _shopId = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool shopIdSpecified
        {
            get { return _shopId != null; }
            set { if (value == (_shopId == null)) _shopId = value ? this.shopId : (int?)null; }
        }
        private bool ShouldSerializeshopId() { return shopIdSpecified; }
        private void ResetshopId() { shopIdSpecified = false; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
