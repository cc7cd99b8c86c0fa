/*
 * Describes one named setting of the game configuration for protobuf-net, keyed by an integer id
 * and carrying three flags: one for Android, one for iOS and one for debug-only use. All five
 * members are required, so false flags and a zero id are still written.
 */
namespace hawk
{
    using System;
    using ProtoBuf;
    
    
    [ProtoBuf.ProtoContract(Name=@"GameConfigSetting")]
    [System.Serializable()]
    public class GameConfigSetting : ProtoBuf.IExtensible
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

        private string _name;
        /// <summary>
        /// Strings go out in protobuf's length-prefixed UTF-8 form.
        /// </summary>
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = ProtoBuf.DataFormat.Default)]
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        private bool _enableAndroid;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"enableAndroid", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool enableAndroid
        {
            get
            {
                return _enableAndroid;
            }
            set
            {
                _enableAndroid = value;
            }
        }

        private bool _enableIos;
        [ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"enableIos", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool enableIos
        {
            get
            {
                return _enableIos;
            }
            set
            {
                _enableIos = value;
            }
        }

        private bool _onlyDebug;
        /// <summary>
        /// How the three flags combine is left to callers; this class only stores them and applies
        /// no rule between them.
        /// </summary>
        [ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"onlyDebug", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool onlyDebug
        {
            get
            {
                return _onlyDebug;
            }
            set
            {
                _onlyDebug = value;
            }
        }

        /// <summary>
        /// Holds fields with numbers other than 1 to 5 seen while reading, so they are kept when
        /// the object is written again.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
