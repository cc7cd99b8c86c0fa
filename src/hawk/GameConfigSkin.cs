/*
 * Describes one skin entry of the game configuration for protobuf-net: its own id, the id of the
 * role it belongs to, a name and three asset path strings. All six members are required and always
 * written. The roleId is a bare integer; nothing here checks that a matching role entry exists.
 */
namespace hawk
{
    using System;
    using ProtoBuf;
    
    
    [ProtoBuf.ProtoContract(Name=@"GameConfigSkin")]
    [System.Serializable()]
    public class GameConfigSkin : ProtoBuf.IExtensible
    {
        private int _typeId;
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

        private int _roleId;
        /// <summary>
        /// Links to a role entry by its typeId value only; keeping the two in step is up to whoever
        /// builds the config data.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"roleId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int roleId
        {
            get
            {
                return _roleId;
            }
            set
            {
                _roleId = value;
            }
        }

        private string _skinName;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"skinName", DataFormat = ProtoBuf.DataFormat.Default)]
        public string skinName
        {
            get
            {
                return _skinName;
            }
            set
            {
                _skinName = value;
            }
        }

        private string _imagePath;
        [ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"imagePath", DataFormat = ProtoBuf.DataFormat.Default)]
        public string imagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                _imagePath = value;
            }
        }

        private string _uirolePath;
        /// <summary>
        /// Binary data is keyed by tag 5; the Name string matters only where names are used, such
        /// as schema generation, so changing it leaves existing binary data readable.
        /// </summary>
        [ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"uirolePath", DataFormat = ProtoBuf.DataFormat.Default)]
        public string uirolePath
        {
            get
            {
                return _uirolePath;
            }
            set
            {
                _uirolePath = value;
            }
        }

        private string _uiFoundation;
        [ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"uiFoundation", DataFormat = ProtoBuf.DataFormat.Default)]
        public string uiFoundation
        {
            get
            {
                return _uiFoundation;
            }
            set
            {
                _uiFoundation = value;
            }
        }

        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Explicit interface implementation, so the extension object is reached only through an
        /// IExtensible reference.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
