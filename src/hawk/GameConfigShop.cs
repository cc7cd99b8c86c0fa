/*
 * Describes one shop entry of the game configuration for protobuf-net: id, title, description, a
 * prefab path, a begin and an end time as plain integers, and a quick-buy flag. Every member is
 * required, so each is written even at its default. The class only holds values; nothing here
 * checks that the begin time precedes the end time, or what unit the times use.
 */
namespace hawk
{
    using System;
    using ProtoBuf;
    
    
    [ProtoBuf.ProtoContract(Name=@"GameConfigShop")]
    [System.Serializable()]
    public class GameConfigShop : ProtoBuf.IExtensible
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

        private string _title;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"title", DataFormat = ProtoBuf.DataFormat.Default)]
        public string title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        private string _description;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"description", DataFormat = ProtoBuf.DataFormat.Default)]
        public string description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        private string _prefabPath;
        [ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"prefabPath", DataFormat = ProtoBuf.DataFormat.Default)]
        public string prefabPath
        {
            get
            {
                return _prefabPath;
            }
            set
            {
                _prefabPath = value;
            }
        }

        private int _beginTime;
        /// <summary>
        /// Times are 32-bit ints in varint form, so a value outside the int range cannot be stored,
        /// and negatives cost ten bytes.
        /// </summary>
        [ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"beginTime", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int beginTime
        {
            get
            {
                return _beginTime;
            }
            set
            {
                _beginTime = value;
            }
        }

        private int _endTime;
        /// <summary>
        /// Paired with beginTime, but no check ties the two, so an endTime below beginTime is
        /// accepted as is.
        /// </summary>
        [ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"endTime", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int endTime
        {
            get
            {
                return _endTime;
            }
            set
            {
                _endTime = value;
            }
        }

        private bool _isQuickBuy;
        /// <summary>
        /// Field 7 is written even when false, because the member is required.
        /// </summary>
        [ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"isQuickBuy", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool isQuickBuy
        {
            get
            {
                return _isQuickBuy;
            }
            set
            {
                _isQuickBuy = value;
            }
        }
        /// <summary>
        /// Filled by ProtoBuf.Extensible on demand and kept across reads, holding any field number
        /// other than 1 to 7 for re-serialization.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
