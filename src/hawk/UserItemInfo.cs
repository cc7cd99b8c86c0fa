/*
 * Holds one item stack of the user for protobuf-net: an optional item type id and an optional
 * count. Each is a nullable int, so an unset member reads as 0 yet is not written.
 */
using System.Xml.Serialization;

namespace hawk
{
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    
    [ProtoBuf.ProtoContract(Name="UserItemInfo")]
    [System.Serializable()]
    public class UserItemInfo : ProtoBuf.IExtensible
    {
        private int? _typeId;
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name="typeId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int typeId
        {
            get { return _typeId ?? default(int); }
            set { _typeId = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool typeIdSpecified
        {
            get { return _typeId != null; }
            set { if (value == (_typeId == null)) _typeId = value ? this.typeId : (int?)null; }
        }
        private bool ShouldSerializetypeId() { return typeIdSpecified; }
        private void ResettypeId() { typeIdSpecified = false; }

        /// <summary>
        /// A count of 0 assigned through the setter is kept as present and serialized, unlike an
        /// unset count, which also reads 0; check itemNumSpecified to tell them apart.
        /// </summary>
        private int? _itemNum;
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name="itemNum", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int itemNum
        {
            get { return _itemNum ?? default(int); }
            set { _itemNum = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool itemNumSpecified
        {
            get { return _itemNum != null; }
            set { if (value == (_itemNum == null)) _itemNum = value ? this.itemNum : (int?)null; }
        }
        private bool ShouldSerializeitemNum() { return itemNumSpecified; }
        /// <summary>
        /// Clearing through the Specified setter nulls the field, so the next read returns 0 and
        /// the member is skipped on output.
        /// </summary>
        private void ResetitemNum() { itemNumSpecified = false; }
        /// <summary>
        /// Keeps unknown fields from incoming data.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
