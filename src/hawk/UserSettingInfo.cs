/*
 * Holds the user's settings for protobuf-net: a fog flag, a quality level, an action-hint flag and
 * a language string. Every member is optional and nullable. When unset, the getters return
 * non-zero defaults: true for both flags, 1 for quality and the string english for language.
 * Presence, not value, decides what is written, so an explicitly assigned default is still
 * serialized while an unset one is not.
 */
namespace hawk
{
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [ProtoBuf.ProtoContract(Name="UserSettingInfo")]
    [System.Serializable()]
    public class UserSettingInfo : ProtoBuf.IExtensible
    {
        private bool? _enableFog;
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name="enableFog", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool enableFog
        {
            // An unset field reads true, so a reader of data without field 1 sees fog enabled.
            get { return _enableFog ?? true; }
            set { _enableFog = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool enableFogSpecified
        {
            get { return _enableFog != null; }
            set { if (value == (_enableFog == null)) _enableFog = value ? this.enableFog : (bool?)null; }
        }
        private bool ShouldSerializeenableFog() { return enableFogSpecified; }
        private void ResetenableFog() { enableFogSpecified = false; }
    
        private int? _quality;
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name="quality", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int quality
        {
            get { return _quality ?? ((int)1); }
            set { _quality = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool qualitySpecified
        {
            get { return _quality != null; }
            // Marking quality present on an unset instance stores 1, the default, not 0, because
            // the setter copies this.quality.
            set { if (value == (_quality == null)) _quality = value ? this.quality : (int?)null; }
        }
        private bool ShouldSerializequality() { return qualitySpecified; }
        private void Resetquality() { qualitySpecified = false; }

        private bool? _enableActionHint;
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name="enableActionHint", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool enableActionHint
        {
            get { return _enableActionHint ?? true; }
            set { _enableActionHint = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool enableActionHintSpecified
        {
            get { return _enableActionHint != null; }
            set { if (value == (_enableActionHint == null)) _enableActionHint = value ? this.enableActionHint : (bool?)null; }
        }
        private bool ShouldSerializeenableActionHint() { return enableActionHintSpecified; }
        private void ResetenableActionHint() { enableActionHintSpecified = false; }

        private string _language;
        [ProtoBuf.ProtoMember(4, IsRequired = false, Name="language", DataFormat = ProtoBuf.DataFormat.Default)]
        public string language
        {
            // A null string is the unset state, so assigning null through the setter clears
            // presence and the getter returns english again.
            get { return _language ?? "english"; }
            set { _language = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool languageSpecified
        {
            get { return _language != null; }
            // Setting true on an unset language stores english; setting false on a set one drops
            // it back to null.
            set { if (value == (_language == null)) _language = value ? this.language : (string)null; }
        }
        private bool ShouldSerializelanguage() { return languageSpecified; }
        private void Resetlanguage() { languageSpecified = false; }
        /// <summary>
        /// Keeps fields with numbers other than 1 to 4, so they are written back on
        /// re-serialization.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
