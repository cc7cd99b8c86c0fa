/*
 * Holds one currency balance of the user for protobuf-net as an optional type id and an optional
 * amount. Each is backed by a nullable int, so an unset value is told apart from zero and left out
 * of the output.
 */
namespace hawk
{
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    [ProtoBuf.ProtoContract(Name="UserCurrencyInfo")]
    [System.Serializable()]
    public class UserCurrencyInfo : ProtoBuf.IExtensible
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

        private int? _value;
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name="value", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int value
        {
            get { return _value ?? default(int); }
            // Inside this setter the bare value is the setter's implicit parameter, not the
            // property of the same name, so the incoming number is what gets stored.
            set { _value = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool valueSpecified
        {
            get { return _value != null; }
            // Here this.value names the property and the bare value is the bool being assigned.
            // For example, valueSpecified = true on an unset instance stores 0 and makes the
            // amount serialize.
            set { if (value == (_value == null)) _value = value ? this.value : (int?)null; }
        }
        private bool ShouldSerializevalue() { return valueSpecified; }
        private void Resetvalue() { valueSpecified = false; }
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
