/*
 * Describes one role entry of the game configuration as a protobuf-net contract: an integer id
 * plus three strings, serialized under field numbers 1 to 4. Every member is marked required, so
 * each value is written even when it holds its default. The extension object keeps any field
 * numbers this class does not declare, so they survive a read-write round trip.
 */
namespace hawk
{
    using System;
    using ProtoBuf;
    
    
    [ProtoBuf.ProtoContract(Name=@"GameConfigRole")]
    [System.Serializable()]
    public class GameConfigRole : ProtoBuf.IExtensible
    {
        private int _typeId;
        /// <summary>
        /// Field 1 uses plain varint encoding, so a negative id costs ten bytes on the wire.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"typeId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int typeId
        {
            get
            {
                return _typeId;
            }
            set
            {
                _typeId = value;
            }
        }

        private string _roleName;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"roleName", DataFormat = ProtoBuf.DataFormat.Default)]
        public string roleName
        {
            get
            {
                return _roleName;
            }
            set
            {
                _roleName = value;
            }
        }

        private string _rolePath;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"rolePath", DataFormat = ProtoBuf.DataFormat.Default)]
        public string rolePath
        {
            get
            {
                return _rolePath;
            }
            set
            {
                _rolePath = value;
            }
        }

        private string _uiRolePath;
        [ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"uiRolePath", DataFormat = ProtoBuf.DataFormat.Default)]
        public string uiRolePath
        {
            get
            {
                return _uiRolePath;
            }
            set
            {
                _uiRolePath = value;
            }
        }

        /// <summary>
        /// Created lazily by the Extensible helper; it stays null until unknown fields are read or
        /// an extension is requested with createIfMissing true.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
