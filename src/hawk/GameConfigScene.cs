/*
 * Describes one scene entry of the game configuration for protobuf-net: id, name, level and
 * difficulty numbers, a last-level value, a price, a release flag and a list of rewards. Scalar
 * members 1 to 7 are required and written even at their default, while the reward list is optional
 * and repeated. Unknown field numbers read from the wire are kept in the extension object rather
 * than dropped.
 */
namespace hawk
{
    using System;
    using ProtoBuf;
    using System.Collections.Generic;
    
    
    [ProtoBuf.ProtoContract(Name=@"GameConfigScene")]
    [System.Serializable()]
    public class GameConfigScene : ProtoBuf.IExtensible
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

        private string _sceneName;
        [ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sceneName", DataFormat = ProtoBuf.DataFormat.Default)]
        public string sceneName
        {
            get
            {
                return _sceneName;
            }
            set
            {
                _sceneName = value;
            }
        }

        private int _levelInfo;
        [ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"levelInfo", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int levelInfo
        {
            get
            {
                return _levelInfo;
            }
            set
            {
                _levelInfo = value;
            }
        }

        private int _difficulty;
        [ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"difficulty", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int difficulty
        {
            get
            {
                return _difficulty;
            }
            set
            {
                _difficulty = value;
            }
        }

        /// <summary>
        /// Readonly and exposed without a setter, so the list is never null and the serializer adds
        /// decoded rewards into this instance. Merging more data into an existing scene appends to
        /// the list rather than replacing it. An empty list writes nothing for field 8.
        /// </summary>
        private readonly List<GameConfigReward> _rewards = new List<GameConfigReward>();
        /// <summary>
        /// Field 8 sits between members 4 and 5 in the source; the wire uses the number, not
        /// declaration order, so tags must stay unique when members are added.
        /// </summary>
        [ProtoBuf.ProtoMember(8, Name=@"rewards", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<GameConfigReward> rewards
        {
            get
            {
                return _rewards;
            }
        }

        private int _lastLevel;
        [ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"lastLevel", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int lastLevel
        {
            get
            {
                return _lastLevel;
            }
            set
            {
                _lastLevel = value;
            }
        }

        private int _price;
        [ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"price", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        public int price
        {
            get
            {
                return _price;
            }
            set
            {
                _price = value;
            }
        }

        private bool _isReleased;
        /// <summary>
        /// A required bool is written as a varint 0 or 1, so a false value is still present on the
        /// wire.
        /// </summary>
        [ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"isReleased", DataFormat = ProtoBuf.DataFormat.Default)]
        public bool isReleased
        {
            get
            {
                return _isReleased;
            }
            set
            {
                _isReleased = value;
            }
        }

        private ProtoBuf.IExtension extensionObject;

        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
