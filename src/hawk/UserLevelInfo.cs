/*
 * Holds the user's state for one level for protobuf-net: a level type id, a progress number, a
 * difficulty and an unlock flag. Each member is optional and backed by a nullable field. The
 * getter reads 0 or false when unset, and the Specified property tells presence. ShouldSerialize
 * makes the serializer write only members that were assigned or marked present, and the Reset
 * methods clear a member back to unset.
 */
namespace hawk
{
    using System;
    using ProtoBuf;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [ProtoBuf.ProtoContract(Name="UserLevelInfo")]
    [System.Serializable()]
    public class UserLevelInfo : ProtoBuf.IExtensible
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
        /// No range is enforced, so any int, negatives included, is kept as assigned.
        /// </summary>
        private int? _process;
        [ProtoBuf.ProtoMember(2, IsRequired = false, Name="process", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int process
        {
            get { return _process ?? default(int); }
            set { _process = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool processSpecified
        {
            get { return _process != null; }
            set { if (value == (_process == null)) _process = value ? this.process : (int?)null; }
        }
        private bool ShouldSerializeprocess() { return processSpecified; }
        private void Resetprocess() { processSpecified = false; }

        /// <summary>
        /// Stored on its own; no link to the difficulty in any config entry is checked here.
        /// </summary>
        private int? _difficulty;
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name="difficulty", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int difficulty
        {
            get { return _difficulty ?? default(int); }
            set { _difficulty = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool difficultySpecified
        {
            get { return _difficulty != null; }
            set { if (value == (_difficulty == null)) _difficulty = value ? this.difficulty : (int?)null; }
        }
        private bool ShouldSerializedifficulty() { return difficultySpecified; }
        private void Resetdifficulty() { difficultySpecified = false; }
    
        /// <summary>
        /// Capitalized unlike its neighbours, and the wire name is IsUnlock too. The
        /// ShouldSerialize and Reset method names follow that spelling, so the serializer's name
        /// pattern still matches them.
        /// </summary>
        private bool? _IsUnlock;
        [ProtoBuf.ProtoMember(4, IsRequired = false, Name="IsUnlock", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool IsUnlock
        {
            get { return _IsUnlock ?? default(bool); }
            set { _IsUnlock = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public bool IsUnlockSpecified
        {
            get { return _IsUnlock != null; }
            // Setting IsUnlockSpecified to true on an unset flag stores false explicitly, so a
            // locked state is then written as field 4 with value 0 instead of being omitted.
            set { if (value == (_IsUnlock == null)) _IsUnlock = value ? this.IsUnlock : (bool?)null; }
        }
        private bool ShouldSerializeIsUnlock() { return IsUnlockSpecified; }
        private void ResetIsUnlock() { IsUnlockSpecified = false; }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
