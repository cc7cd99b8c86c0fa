/*
 * Defines a protobuf-net message holding a player's saved profile: IDs, vitality, currencies,
 * level records, items, purchases, settings and timestamps. Each optional scalar lives in a
 * nullable backing field, so "never set" can be told apart from "set to the default". The public
 * property hides the null, the Specified property exposes it, and ShouldSerialize/Reset follow the
 * naming pattern the serializer looks for. Repeated fields are get-only lists created once and
 * filled in place when data is read, and undeclared fields go to the extension object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace hawk
{
	/// <summary>
	/// Data is matched on the wire by the field numbers on each member, not by property names, so
	/// renumbering a member breaks reading data saved earlier.
	/// </summary>
	[global::ProtoBuf.ProtoContract(Name="UserPlayerInfo")]
	[global::System.Serializable]
	public class UserPlayerInfo : global::ProtoBuf.IExtensible
	{
		
		/// <summary>
		/// A null here means uid was absent or cleared, and the getter then reports 0.
		/// </summary>
		private long? _uid;
		
		/// <summary>
		/// TwosComplement writes a plain varint, so a negative value takes ten bytes. Switching to
		/// ZigZag would change the wire bytes and break stored data.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long uid
		{
			get { return _uid ?? default(long); }
			set { _uid = value; }
		}
		/// <summary>
		/// Hidden from XmlSerializer and from property grids, so only the uid value itself shows
		/// there.
		/// </summary>
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool uidSpecified
		{
			get { return _uid != null; }
			// This acts only when the request flips the current state. Setting true on a null
			// field stores the getter's default (0 here), and setting false on a set field clears
			// it. Setting true on a field that is already set keeps its value.
			set { if (value == (_uid == null)) _uid = value ? this.uid : (long?)null; }
		}
		/// <summary>
		/// When this returns false the field is left out of the output, so a cleared uid is not
		/// written as 0.
		/// </summary>
		private bool ShouldSerializeuid() { return uidSpecified; }
		private void Resetuid() { uidSpecified = false; }
		
		private int? _vitality;
		
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "vitality", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int vitality
		{
			// Unlike the other scalars, an absent vitality reads as 10, not 0. For example, a
			// fresh instance reports vitality 10 with vitalitySpecified false, and setting
			// vitalitySpecified to true stores 10, which is then written out.
			get { return _vitality ?? 10; }
			set { _vitality = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool vitalitySpecified
		{
			get { return _vitality != null; }
			set { if (value == (_vitality == null)) _vitality = value ? this.vitality : (int?)null; }
		}
		private bool ShouldSerializevitality() { return vitalitySpecified; }
		private void Resetvitality() { vitalitySpecified = false; }
		
		/// <summary>
		/// The list is readonly with no setter: readers and callers add to this same list. It is
		/// never null, so "no currencies" is an empty list.
		/// </summary>
		private readonly List<UserCurrencyInfo> _currencies = new List<UserCurrencyInfo>();
		[global::ProtoBuf.ProtoMember(3, Name = "currencies", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<UserCurrencyInfo> currencies
		{
			get { return _currencies; }
		}
		

		private readonly List<UserLevelInfo> _levelInfos = new List<UserLevelInfo>();
		[global::ProtoBuf.ProtoMember(4, Name = "levelInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<UserLevelInfo> levelInfos
		{
			get { return _levelInfos; }
		}
		
		private long? _lastExitTime;
		
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = "lastExitTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long lastExitTime
		{
			get { return _lastExitTime ?? default(long); }
			set { _lastExitTime = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool lastExitTimeSpecified
		{
			get { return _lastExitTime != null; }
			set { if (value == (_lastExitTime == null)) _lastExitTime = value ? this.lastExitTime : (long?)null; }
		}
		private bool ShouldSerializelastExitTime() { return lastExitTimeSpecified; }
		private void ResetlastExitTime() { lastExitTimeSpecified = false; }
		
		/// <summary>
		/// This nested message has no default object, so it stays null until it is assigned or read
		/// from data. Callers must check for null before using it.
		/// </summary>
		private UserSettingInfo _setting = null;
		
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = "setting", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(null)]
		public UserSettingInfo setting
		{
			get { return _setting; }
			set { _setting = value; }
		}
		private readonly List<UserItemInfo> _items = new List<UserItemInfo>();
		[global::ProtoBuf.ProtoMember(7, Name = "items", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<UserItemInfo> items
		{
			get { return _items; }
		}
		
		private int? _lastPlay;
		
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = "lastPlay", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int lastPlay
		{
			get { return _lastPlay ?? default(int); }
			set { _lastPlay = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool lastPlaySpecified
		{
			get { return _lastPlay != null; }
			set { if (value == (_lastPlay == null)) _lastPlay = value ? this.lastPlay : (int?)null; }
		}
		private bool ShouldSerializelastPlay() { return lastPlaySpecified; }
		private void ResetlastPlay() { lastPlaySpecified = false; }
		
		private int? _lastSkin;
		
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = "lastSkin", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int lastSkin
		{
			get { return _lastSkin ?? default(int); }
			set { _lastSkin = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool lastSkinSpecified
		{
			get { return _lastSkin != null; }
			set { if (value == (_lastSkin == null)) _lastSkin = value ? this.lastSkin : (int?)null; }
		}
		private bool ShouldSerializelastSkin() { return lastSkinSpecified; }
		private void ResetlastSkin() { lastSkinSpecified = false; }
		
		/// <summary>
		/// No IsPacked is set, so each id is written as its own tagged varint.
		/// </summary>
		private readonly List<int> _passedIds = new List<int>();
		[global::ProtoBuf.ProtoMember(10, Name = "passedIds", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public List<int> passedIds
		{
			get { return _passedIds; }
		}
		
		private int? _lastPlayDifficulty;
		
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = "lastPlayDifficulty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int lastPlayDifficulty
		{
			get { return _lastPlayDifficulty ?? default(int); }
			set { _lastPlayDifficulty = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool lastPlayDifficultySpecified
		{
			get { return _lastPlayDifficulty != null; }
			set { if (value == (_lastPlayDifficulty == null)) _lastPlayDifficulty = value ? this.lastPlayDifficulty : (int?)null; }
		}
		private bool ShouldSerializelastPlayDifficulty() { return lastPlayDifficultySpecified; }
		private void ResetlastPlayDifficulty() { lastPlayDifficultySpecified = false; }
		
		private readonly List<UserBuyInfo> _buyItems = new List<UserBuyInfo>();
		[global::ProtoBuf.ProtoMember(12, Name = "buyItems", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public List<UserBuyInfo> buyItems
		{
			get { return _buyItems; }
		}
		
		private long? _infinityVitalityTime;
		
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = "infinityVitalityTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public long infinityVitalityTime
		{
			get { return _infinityVitalityTime ?? default(long); }
			set { _infinityVitalityTime = value; }
		}
		[global::System.Xml.Serialization.XmlIgnore]
		[global::System.ComponentModel.Browsable(false)]
		public bool infinityVitalityTimeSpecified
		{
			get { return _infinityVitalityTime != null; }
			set { if (value == (_infinityVitalityTime == null)) _infinityVitalityTime = value ? this.infinityVitalityTime : (long?)null; }
		}
		private bool ShouldSerializeinfinityVitalityTime() { return infinityVitalityTimeSpecified; }
		private void ResetinfinityVitalityTime() { infinityVitalityTimeSpecified = false; }
		
		/// <summary>
		/// Holds fields this contract does not declare, so unknown data survives a read followed by
		/// a write. It is created only when createIfMissing is true.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
