/*
 * Defines the protobuf-net message types that hold the game's configuration tables, with
 * GameConfigAll as the root that groups them. A loader reads one GameConfigAll from serialized
 * data, and protobuf-net fills each list with entries of the matching row type and sets the single
 * GameConfigConstant block. Every member carries an explicit tag number, and that tag, not the
 * property name or its position, identifies the field in the wire data. Each class also implements
 * IExtensible, so fields whose tags are not declared here are kept in an extension store instead
 * of being dropped.
 */
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;

namespace hawk
{
    /// <summary>
    /// Root message: each tag from 1 to 18 maps to one table. Renumbering a tag, or reusing one for
    /// a different type, would make existing data load into the wrong member or fail to load.
    /// </summary>
    [ProtoContract(Name = @"GameConfigAll")]
    [System.Serializable]
    public class GameConfigAll : IExtensible
    {
        /// <summary>
        /// The list is created at construction and exposed without a setter, so protobuf-net adds
        /// decoded entries to this existing instance. A table absent from the data leaves an empty
        /// list, never null. Entries are appended in wire order, and nothing removes duplicates.
        /// </summary>
        private readonly List<GameConfigADInfo> _aDInfos = new List<GameConfigADInfo>();
        // 广告配置信息
        [ProtoMember(1, Name = @"aDInfos", DataFormat = DataFormat.Default)]
        public List<GameConfigADInfo> aDInfos
        {
            // Callers receive the live list, so adding or removing entries changes what is
            // serialized next.
            get { return _aDInfos; }
        }

        private readonly List<GameConfigADUnit> _aDUnits = new List<GameConfigADUnit>();
        // 广告单元配置信息
        [ProtoMember(2, Name = @"aDUnits", DataFormat = DataFormat.Default)]
        public List<GameConfigADUnit> aDUnits
        {
            get { return _aDUnits; }
        }

        private readonly List<GameConfigActorSound> _actorSounds = new List<GameConfigActorSound>();
        // 角色音效配置
        [ProtoMember(3, Name = @"actorSounds", DataFormat = DataFormat.Default)]
        public List<GameConfigActorSound> actorSounds
        {
            get { return _actorSounds; }
        }

        private readonly List<GameConfigCurrency> _currencys = new List<GameConfigCurrency>();
        // 财富
        [ProtoMember(4, Name = @"currencys", DataFormat = DataFormat.Default)]
        public List<GameConfigCurrency> currencys
        {
            get { return _currencys; }
        }

        /// <summary>
        /// Unlike the tables, constants is a single nested message. It stays null when tag 5 is
        /// absent, so readers must check for null before using it.
        /// </summary>
        private GameConfigConstant _constants = null;
        // 常量
        [ProtoMember(5, IsRequired = false, Name = @"constants", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public GameConfigConstant constants
        {
            get { return _constants; }
            // This is the only member of the root with a setter; the lists are replaced only by
            // editing their contents.
            set { _constants = value; }
        }
        private readonly List<GameConfigEffect> _effects = new List<GameConfigEffect>();
        // 资源类型配置
        [ProtoMember(6, Name = @"effects", DataFormat = DataFormat.Default)]
        public List<GameConfigEffect> effects
        {
            get { return _effects; }
        }

        private readonly List<GameConfigInit> _inits = new List<GameConfigInit>();
        // 初始化配置
        [ProtoMember(7, Name = @"inits", DataFormat = DataFormat.Default)]
        public List<GameConfigInit> inits
        {
            get { return _inits; }
        }

        private readonly List<GameConfigIAP> _iAPs = new List<GameConfigIAP>();
        // 内购
        [ProtoMember(8, Name = @"iAPs", DataFormat = DataFormat.Default)]
        public List<GameConfigIAP> iAPs
        {
            get { return _iAPs; }
        }

        private readonly List<GameConfigLanguage> _languages = new List<GameConfigLanguage>();
        // 多语言
        [ProtoMember(9, Name = @"languages", DataFormat = DataFormat.Default)]
        public List<GameConfigLanguage> languages
        {
            get { return _languages; }
        }

        private readonly List<GameConfigPlayerName> _playerNames = new List<GameConfigPlayerName>();
        // 玩家名
        [ProtoMember(10, Name = @"playerNames", DataFormat = DataFormat.Default)]
        public List<GameConfigPlayerName> playerNames
        {
            get { return _playerNames; }
        }

        private readonly List<GameConfigScene> _scenes = new List<GameConfigScene>();
        // 场景配置信息
        [ProtoMember(11, Name = @"scenes", DataFormat = DataFormat.Default)]
        public List<GameConfigScene> scenes
        {
            get { return _scenes; }
        }

        private readonly List<GameConfigLevelInfo> _levelInfos = new List<GameConfigLevelInfo>();
        // 玩法配置信息
        [ProtoMember(12, Name = @"levelInfos", DataFormat = DataFormat.Default)]
        public List<GameConfigLevelInfo> levelInfos
        {
            get { return _levelInfos; }
        }

        private readonly List<GameConfigRole> _roles = new List<GameConfigRole>();
        // 角色配置信息(击球手)
        [ProtoMember(13, Name = @"roles", DataFormat = DataFormat.Default)]
        public List<GameConfigRole> roles
        {
            get { return _roles; }
        }

        private readonly List<GameConfigShop> _shops = new List<GameConfigShop>();
        // 商城
        [ProtoMember(14, Name = @"shops", DataFormat = DataFormat.Default)]
        public List<GameConfigShop> shops
        {
            get { return _shops; }
        }

        private readonly List<GameConfigSkin> _skins = new List<GameConfigSkin>();
        // 皮肤
        [ProtoMember(15, Name = @"skins", DataFormat = DataFormat.Default)]
        public List<GameConfigSkin> skins
        {
            get { return _skins; }
        }

        private readonly List<GameConfigGood> _goods = new List<GameConfigGood>();
        // 商品配置信息
        [ProtoMember(16, Name = @"goods", DataFormat = DataFormat.Default)]
        public List<GameConfigGood> goods
        {
            get { return _goods; }
        }

        private readonly List<GameConfigSetting> _settings = new List<GameConfigSetting>();
        // 通用配置信息
        [ProtoMember(17, Name = @"settings", DataFormat = DataFormat.Default)]
        public List<GameConfigSetting> settings
        {
            get { return _settings; }
        }

        private readonly List<GameConfigLevelItem> _levelItems = new List<GameConfigLevelItem>();
        // 关卡道具
        [ProtoMember(18, Name = @"levelItems", DataFormat = DataFormat.Default)]
        public List<GameConfigLevelItem> levelItems
        {
            get { return _levelItems; }
        }
        /// <summary>
        /// Backing store for unknown fields, so they can be written back on the next serialization.
        /// It stays null until first requested with createIfMissing set.
        /// </summary>
        private IExtension extensionObject;

        /// <summary>
        /// Delegates to protobuf-net's Extensible helper through the ref field. When
        /// createIfMissing is false and nothing is stored, the helper can return null; when it is
        /// true, the helper creates the store and saves it into extensionObject.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A block of single values rather than a table: GameConfigAll holds at most one of these, at
    /// tag 5.
    /// </summary>
    [ProtoContract(Name = @"GameConfigConstant")]
    [System.Serializable]
    // 常量配置信息
    public class GameConfigConstant : IExtensible
    {
        /// <summary>
        /// Plain backing fields with no validation: any int or string set through the properties is
        /// kept and serialized as is.
        /// </summary>
        private int _TYPE_RMB;
        private int _TYPE_NOTE;
        private int _TYPE_VITALITY;
        private int _TYPE_SKIN;
        private int _TYPE_LEVEL_ITEM;
        private int _TYPE_NO_AD;
        private int _TYPE_VITALITY_INFINIT;
        /// <summary>
        /// The recovery fields and MAX_VITALITY are stored independently. For example, an
        /// AMOUNT_PER_RECOVERY of 10 with a MAX_VITALITY of 5 is accepted here, and any clamping
        /// must happen in the code that reads them.
        /// </summary>
        private int _RECOVERY_TIME;
        private int _AMOUNT_PER_RECOVERY;
        private int _MAX_VITALITY;
        /// <summary>
        /// Still serialized at tag 11 and marked required. Giving tag 11 a different meaning would
        /// make older data decode into the wrong field.
        /// </summary>
        private string _HERO_NAME_AFFIX;
        private int _DEFAULT_SKIN_ID;

        private IExtension extensionObject;

        /// <summary>
        /// protobuf-net needs a public parameterless constructor to create the instance before it
        /// assigns members from the data.
        /// </summary>
        public GameConfigConstant() { }

        // RMB类型
        [ProtoMember(1, IsRequired = true, Name = @"TYPE_RMB", DataFormat = DataFormat.TwosComplement)]
        public int TYPE_RMB { get { return _TYPE_RMB; } set { _TYPE_RMB = value; } }

        // 钞票类型
        [ProtoMember(2, IsRequired = true, Name = @"TYPE_NOTE", DataFormat = DataFormat.TwosComplement)]
        public int TYPE_NOTE { get { return _TYPE_NOTE; } set { _TYPE_NOTE = value; } }

        // 体力类型
        [ProtoMember(3, IsRequired = true, Name = @"TYPE_VITALITY", DataFormat = DataFormat.TwosComplement)]
        public int TYPE_VITALITY { get { return _TYPE_VITALITY; } set { _TYPE_VITALITY = value; } }

        // 皮肤
        [ProtoMember(4, IsRequired = true, Name = @"TYPE_SKIN", DataFormat = DataFormat.TwosComplement)]
        public int TYPE_SKIN { get { return _TYPE_SKIN; } set { _TYPE_SKIN = value; } }

        // 关卡道具
        [ProtoMember(5, IsRequired = true, Name = @"TYPE_LEVEL_ITEM", DataFormat = DataFormat.TwosComplement)]
        public int TYPE_LEVEL_ITEM { get { return _TYPE_LEVEL_ITEM; } set { _TYPE_LEVEL_ITEM = value; } }

        // 无广告
        [ProtoMember(6, IsRequired = true, Name = @"TYPE_NO_AD", DataFormat = DataFormat.TwosComplement)]
        public int TYPE_NO_AD { get { return _TYPE_NO_AD; } set { _TYPE_NO_AD = value; } }

        // 无限体力时间
        [ProtoMember(7, IsRequired = true, Name = @"TYPE_VITALITY_INFINIT", DataFormat = DataFormat.TwosComplement)]
        public int TYPE_VITALITY_INFINIT { get { return _TYPE_VITALITY_INFINIT; } set { _TYPE_VITALITY_INFINIT = value; } }

        // 体力恢复时间
        [ProtoMember(8, IsRequired = true, Name = @"RECOVERY_TIME", DataFormat = DataFormat.TwosComplement)]
        public int RECOVERY_TIME { get { return _RECOVERY_TIME; } set { _RECOVERY_TIME = value; } }

        // 每次恢复体力恢复量
        [ProtoMember(9, IsRequired = true, Name = @"AMOUNT_PER_RECOVERY", DataFormat = DataFormat.TwosComplement)]
        public int AMOUNT_PER_RECOVERY { get { return _AMOUNT_PER_RECOVERY; } set { _AMOUNT_PER_RECOVERY = value; } }

        // 最大体力值
        [ProtoMember(10, IsRequired = true, Name = @"MAX_VITALITY", DataFormat = DataFormat.TwosComplement)]
        public int MAX_VITALITY { get { return _MAX_VITALITY; } set { _MAX_VITALITY = value; } }

        // 玩家名前缀(弃)
        [ProtoMember(11, IsRequired = true, Name = @"HERO_NAME_AFFIX", DataFormat = DataFormat.Default)]
        public string HERO_NAME_AFFIX { get { return _HERO_NAME_AFFIX; } set { _HERO_NAME_AFFIX = value; } }

        // 默认皮肤的id
        [ProtoMember(12, IsRequired = true, Name = @"DEFAULT_SKIN_ID", DataFormat = DataFormat.TwosComplement)]
        public int DEFAULT_SKIN_ID { get { return _DEFAULT_SKIN_ID; } set { _DEFAULT_SKIN_ID = value; } }
        /// <summary>
        /// Same lazy unknown-field storage as in GameConfigAll, kept separately for each instance.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One row of GameConfigAll.currencys. The icon fields are path strings only; nothing here
    /// loads or checks the resources they name.
    /// </summary>
    [ProtoContract(Name = @"GameConfigCurrency")]
    [System.Serializable]
    // 货币配置信息
    public class GameConfigCurrency : IExtensible
    {
        /// <summary>
        /// Nothing here keeps typeId unique within the currencys list. Two rows with the same id
        /// both load as separate entries, and any lookup by id decides which one wins.
        /// </summary>
        private int _typeId;
        private string _name;
        private string _description;
        private string _smallIcon;
        private string _bigIcon;

        private IExtension extensionObject;

        /// <summary>
        /// Required for protobuf-net to create rows while filling the list.
        /// </summary>
        public GameConfigCurrency() { }

        // 货币类型
        [ProtoMember(1, IsRequired = true, Name = @"typeId", DataFormat = DataFormat.TwosComplement)]
        public int typeId { get { return _typeId; } set { _typeId = value; } }

        // 货币名称
        [ProtoMember(2, IsRequired = true, Name = @"name", DataFormat = DataFormat.Default)]
        public string name { get { return _name; } set { _name = value; } }

        // 货币描述
        [ProtoMember(3, IsRequired = true, Name = @"description", DataFormat = DataFormat.Default)]
        public string description { get { return _description; } set { _description = value; } }

        // 货币小icon路径
        [ProtoMember(4, IsRequired = true, Name = @"smallIcon", DataFormat = DataFormat.Default)]
        public string smallIcon { get { return _smallIcon; } set { _smallIcon = value; } }

        // 货币大icon路径
        [ProtoMember(5, IsRequired = true, Name = @"bigIcon", DataFormat = DataFormat.Default)]
        public string bigIcon { get { return _bigIcon; } set { _bigIcon = value; } }
        /// <summary>
        /// Same lazy unknown-field storage as in GameConfigAll, kept separately for each row.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }

    /// <summary>
    /// One row of GameConfigAll.levelInfos, describing one game mode. It holds the music, speed and
    /// menu art references that the mode-selection screen and the level detail view read.
    /// </summary>
    [ProtoContract(Name = @"GameConfigLevelInfo")]
    [System.Serializable]
    // 玩法配置信息
    public class GameConfigLevelInfo : IExtensible
    {
        /// <summary>
        /// typeId is the only identifying field in this row. As with currencies, uniqueness across
        /// the list is not enforced here.
        /// </summary>
        private int _typeId;
        private string _title;
        private string _musicId;
        /// <summary>
        /// Stored as a double, so fractional delays such as 250.5 are kept rather than rounded.
        /// </summary>
        private double _musicDelay;
        /// <summary>
        /// Because speed is an int, only whole multiples of the base value 1 can be expressed. For
        /// example, 2 is twice the base speed, while 1.5 cannot be represented.
        /// </summary>
        private int _speed;
        /// <summary>
        /// The prefab and image fields hold resource names or paths as strings; resolving them is
        /// left to the code that reads the row.
        /// </summary>
        private string _menuPrefab;
        private string _titleBg;
        private string _menuItemBg;
        private string _coverImg;

        private IExtension extensionObject;

        /// <summary>
        /// Public parameterless constructor used by protobuf-net when it creates each row.
        /// </summary>
        public GameConfigLevelInfo() { }

        // 玩法id
        [ProtoMember(1, IsRequired = true, Name = @"typeId", DataFormat = DataFormat.TwosComplement)]
        public int typeId { get { return _typeId; } set { _typeId = value; } }

        // 标题
        [ProtoMember(2, IsRequired = true, Name = @"title", DataFormat = DataFormat.Default)]
        public string title { get { return _title; } set { _title = value; } }

        // 背景音乐id
        [ProtoMember(3, IsRequired = true, Name = @"musicId", DataFormat = DataFormat.Default)]
        public string musicId { get { return _musicId; } set { _musicId = value; } }

        // 背景音乐延迟播放时间, 单位：毫秒
        [ProtoMember(4, IsRequired = true, Name = @"musicDelay", DataFormat = DataFormat.TwosComplement)]
        public double musicDelay { get { return _musicDelay; } set { _musicDelay = value; } }

        // 球速,1为基本速度
        [ProtoMember(5, IsRequired = true, Name = @"speed", DataFormat = DataFormat.TwosComplement)]
        public int speed { get { return _speed; } set { _speed = value; } }

        // 玩法切换界面预制体
        [ProtoMember(6, IsRequired = true, Name = @"menuPrefab", DataFormat = DataFormat.Default)]
        public string menuPrefab { get { return _menuPrefab; } set { _menuPrefab = value; } }

        // 标题栏图片
        [ProtoMember(7, IsRequired = true, Name = @"titleBg", DataFormat = DataFormat.Default)]
        public string titleBg { get { return _titleBg; } set { _titleBg = value; } }

        // 子项图片
        [ProtoMember(8, IsRequired = true, Name = @"menuItemBg", DataFormat = DataFormat.Default)]
        public string menuItemBg { get { return _menuItemBg; } set { _menuItemBg = value; } }

        // 关卡详情封面
        [ProtoMember(9, IsRequired = true, Name = @"coverImg", DataFormat = DataFormat.Default)]
        public string coverImg { get { return _coverImg; } set { _coverImg = value; } }
        /// <summary>
        /// Same lazy unknown-field storage as in GameConfigAll, kept separately for each row.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing); }
    }
}
