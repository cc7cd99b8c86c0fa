/*
 * Protobuf-net row of the new-user setup: a required typeId and a repeated rewards field of
 * GameConfigReward rows.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace hawk
{
    // Rewards granted to a new user.
    [ProtoContract(Name = @"GameConfigInit")]
    [System.Serializable]
    public class GameConfigInit : IExtensible
    {
        private int _typeId;
        private readonly List<GameConfigReward> _rewards = new List<GameConfigReward>();
        private IExtension extensionObject;
        public GameConfigInit() { }
        [ProtoMember(1, IsRequired = true, Name = @"typeId", DataFormat = DataFormat.TwosComplement)]
        public int typeId { get { return _typeId; } set { _typeId = value; } }
        /// <summary>
        /// Get-only over a readonly list: protobuf-net adds decoded rows to the list made at
        /// construction, so it is never null but may be empty.
        /// </summary>
        [ProtoMember(2, Name = @"rewards", DataFormat = DataFormat.Default)]
        public List<GameConfigReward> rewards { get { return _rewards; } }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
