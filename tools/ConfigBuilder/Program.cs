// Builds the game's config tables and writes them as protobuf to Assets/Resources/GameConfig.bytes.
// Item ids follow typeId / 1000 * 1000 = their TYPE_ constant (GameUtil.GetItemType).
using System;
using System.IO;
using hawk;

/// <summary>
/// A console tool with no inputs: every table row is hard-coded in Main, and the small static
/// helpers only fill in derived or repeated fields.
/// </summary>
public static class Program
{
    /// <summary>
    /// NOTE and VITALITY repeat the TYPE_NOTE and TYPE_VITALITY constants below, for use as
    /// currency ids in rows. AD is a priceType marker, not a currency row.
    /// </summary>
    const int NOTE = 2000, VITALITY = 10001, AD = -1;

    /// <summary>
    /// args is ignored. The tool returns 0 after writing, and any IO or serialization error
    /// propagates as an exception.
    /// </summary>
    public static int Main(string[] args)
    {
        // Rows refer to each other by typeId. Goods point at shops by shopId and at skins,
        // currencies or constants by goodsId, and IAP-priced goods use priceType 1001 to 1003,
        // matching the iAPs rows. Skins point at roles by roleId, and level items name a scene and
        // a difficulty. inits row 1 grants 100 notes and skin 3001, which equals DEFAULT_SKIN_ID.
        // Settings 9 and 10 are the only debug-only rows.
        var config = new GameConfigAll
        {
            constants = new GameConfigConstant
            {
                TYPE_RMB = 1000,
                TYPE_NOTE = NOTE,
                TYPE_VITALITY = VITALITY,
                TYPE_SKIN = 3000,
                TYPE_LEVEL_ITEM = 4000,
                TYPE_NO_AD = 5001,
                TYPE_VITALITY_INFINIT = 6001,
                RECOVERY_TIME = 300,
                AMOUNT_PER_RECOVERY = 1,
                MAX_VITALITY = 10,
                HERO_NAME_AFFIX = "Runner",
                DEFAULT_SKIN_ID = 3001,
            },
            currencys =
            {
                new GameConfigCurrency { typeId = VITALITY, name = "LB_VITALITY", description = "LB_VITALITY_DESC", smallIcon = "Icon/VitalitySmall", bigIcon = "Icon/VitalityBig" },
                new GameConfigCurrency { typeId = NOTE, name = "LB_NOTE", description = "LB_NOTE_DESC", smallIcon = "Icon/NoteSmall", bigIcon = "Icon/NoteBig" },
            },
            inits =
            {
                new GameConfigInit { typeId = 1, rewards = { Reward(NOTE, 100), Reward(3001, 1) } },
            },
            // Level 3 is the last entry: the menu shows it as "coming soon".
            scenes =
            {
                Scene(1, "Level1", 101, 0, 0, 0, true, Reward(NOTE, 50)),
                Scene(1, "Level1", 102, 1, 0, 100, true, Reward(NOTE, 100)),
                Scene(2, "Level2", 201, 0, 1, 200, true, Reward(NOTE, 50)),
                Scene(2, "Level2", 202, 1, 1, 300, true, Reward(NOTE, 100)),
                Scene(3, "Level3", 301, 0, 2, 0, false),
                Scene(3, "Level3", 302, 1, 2, 0, false),
            },
            levelInfos =
            {
                LevelInfo(101, 1, 15), LevelInfo(102, 1, 18),
                LevelInfo(201, 2, 16), LevelInfo(202, 2, 20),
                LevelInfo(301, 3, 16), LevelInfo(302, 3, 20),
            },
            levelItems =
            {
                new GameConfigLevelItem { typeId = 4001, sceneId = 1, difficulty = 0, prefab = "LevelItems/Item4001" },
                new GameConfigLevelItem { typeId = 4002, sceneId = 1, difficulty = 0, prefab = "LevelItems/Item4002" },
                new GameConfigLevelItem { typeId = 4003, sceneId = 1, difficulty = 1, prefab = "LevelItems/Item4003" },
                new GameConfigLevelItem { typeId = 4004, sceneId = 2, difficulty = 0, prefab = "LevelItems/Item4004" },
                new GameConfigLevelItem { typeId = 4005, sceneId = 2, difficulty = 1, prefab = "LevelItems/Item4005" },
            },
            roles =
            {
                new GameConfigRole { typeId = 1, roleName = "ROLE_1", rolePath = "Roles/Role1", uiRolePath = "Roles/Role1" },
                new GameConfigRole { typeId = 2, roleName = "ROLE_2", rolePath = "Roles/Role2", uiRolePath = "Roles/Role2" },
            },
            skins =
            {
                new GameConfigSkin { typeId = 3001, roleId = 1, skinName = "SKIN_1", imagePath = "UI/Shop/Skin1Image", uirolePath = "Roles/Role1", uiFoundation = "UI/Shop/Skin1Foundation" },
                new GameConfigSkin { typeId = 3002, roleId = 2, skinName = "SKIN_2", imagePath = "UI/Shop/Skin2Image", uirolePath = "Roles/Role2", uiFoundation = "UI/Shop/Skin2Foundation" },
                // The carousel's last slot is a coming-soon skin that cannot be bought or equipped (UIShopSkin).
                new GameConfigSkin { typeId = 3003, roleId = 1, skinName = "LB_COMINGSOON", imagePath = "UI/Shop/Skin3Image", uirolePath = "Roles/Role1", uiFoundation = "UI/Shop/Skin1Foundation" },
            },
            // Shop 4 is the vitality pay list and 5 the note pay list (UIObserver.OpenPayList).
            shops =
            {
                Shop(1, "LB_SHOP_SKIN", "UI/Shop/UIShop_Skin", false),
                Shop(2, "LB_SHOP_GIFT", "UI/Shop/UIShop_Normal", false),
                Shop(4, "LB_SHOP_VITALITY", "UI/Shop/UIShop_Normal", true),
                Shop(5, "LB_SHOP_NOTE", "UI/Shop/UIShop_Normal", true),
            },
            // priceType: a currency, an IAP row (1001..) or AD; ad goods cost "-1" so they are neither free nor unaffordable.
            goods =
            {
                Good(101, 1, 3001, "SKIN_1", "UI/Shop/Skin1Image", 1, NOTE, "0", true),
                Good(102, 1, 3002, "SKIN_2", "UI/Shop/Skin2Image", 1, NOTE, "300", true),
                Good(103, 1, 3003, "LB_COMINGSOON", "UI/Shop/Skin3Image", 1, NOTE, "0", true),
                Good(201, 2, 5001, "GOODS_NO_AD", "UI/Shop/GoodsIconNoAd", 1, 1001, "1.99", true),
                Good(401, 4, VITALITY, "GOODS_VITALITY_5", "UI/Shop/GoodsIconVitality", 5, NOTE, "50", false),
                Good(402, 4, VITALITY, "GOODS_VITALITY_1", "UI/Shop/GoodsIconVitality", 1, AD, "-1", false),
                Good(403, 4, 6001, "GOODS_VITALITY_INFINITE", "UI/Shop/GoodsIconInfinite", 2, 1002, "0.99", false),
                Good(501, 5, NOTE, "GOODS_NOTE_500", "UI/Shop/GoodsIconNote", 500, 1003, "0.99", false),
                Good(502, 5, NOTE, "GOODS_NOTE_50", "UI/Shop/GoodsIconNote", 50, AD, "-1", false),
            },
            iAPs =
            {
                new GameConfigIAP { typeId = 1001, an_sku = "runner.noads", price = "$1.99" },
                new GameConfigIAP { typeId = 1002, an_sku = "runner.vitality.infinite", price = "$0.99" },
                new GameConfigIAP { typeId = 1003, an_sku = "runner.notes.500", price = "$0.99" },
            },
            settings =
            {
                Setting(1, "Quality", true, false), Setting(2, "GameHelper", true, false),
                Setting(3, "Language", true, false), Setting(4, "Achievement", false, false),
                Setting(5, "Login", false, false), Setting(6, "Follow", false, false),
                Setting(7, "Team", false, false), Setting(8, "About", true, false),
                Setting(9, "AI", true, true), Setting(10, "RemoveData", true, true),
            },
            actorSounds =
            {
                Sound("Music_Level1", "Music/Level1", true), Sound("Music_Level2", "Music/Level2", true),
                Sound("Music_Level3", "Music/Level3", true),
                Sound("OnButtonClickCommon", "Sound/ButtonClickCommon", false), Sound("OnButtonClick", "Sound/ButtonClick", false),
                Sound("OnUIYesNoOpen", "Sound/YesNoOpen", false), Sound("OnUIYesNoClose", "Sound/YesNoClose", false),
            },
        };

        // Walks up from the tool's output folder until it finds a folder holding Game.sln.
        // GetDirectoryName returns null past the root, which ends the loop.
        string dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        // When no Game.sln was found, dir is null and the file is written relative to the current
        // working directory instead.
        string path = Path.Combine(dir ?? ".", "Assets", "Resources", "GameConfig.bytes");
        // Creates Assets/Resources if needed, and does nothing when the folder already exists.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        // File.Create truncates an existing file, so a shorter config leaves no stale bytes. The
        // using block flushes and closes it before the success message.
        using (FileStream file = File.Create(path))
        {
            // protobuf-net writes repeated fields in list order, so the row order here is the
            // order stored in the file.
            ProtoBuf.Serializer.Serialize(file, config);
        }
        // Prints the resolved path, which shows whether the repository root or the fallback was
        // used.
        Console.WriteLine("wrote " + path);
        return 0;
    }

    /// <summary>
    /// Pairs an item or currency typeId with an amount; for example, Reward(NOTE, 50) is 50 notes.
    /// </summary>
    static GameConfigReward Reward(int typeId, int value)
    {
        return new GameConfigReward { typeId = typeId, value = value };
    }

    /// <summary>
    /// Each scene typeId appears once per difficulty. In every row, levelInfo is typeId * 100 +
    /// difficulty + 1 and lastLevel is typeId - 1; for example, scene 2 at difficulty 1 uses
    /// levelInfo 202 and lastLevel 1.
    /// </summary>
    static GameConfigScene Scene(int typeId, string sceneName, int levelInfo, int difficulty, int lastLevel, int price, bool isReleased, params GameConfigReward[] rewards)
    {
        var scene = new GameConfigScene { typeId = typeId, sceneName = sceneName, levelInfo = levelInfo, difficulty = difficulty, lastLevel = lastLevel, price = price, isReleased = isReleased };
        // rewards is a params array, so calls that pass no rewards, such as the level 3 rows, add
        // nothing and leave the list empty.
        scene.rewards.AddRange(rewards);
        return scene;
    }

    // musicDelay is in seconds: GameManager passes it to Invoke.
    static GameConfigLevelInfo LevelInfo(int typeId, int level, int speed)
    {
        // The Level<n> name feeds every derived string: LevelInfo(202, 2, 20) gives title LEVEL_2,
        // musicId Music_Level2 (an actorSounds key) and menuPrefab UI/Level/Level2Menu. musicDelay
        // is 0.5 for every row.
        string name = "Level" + level;
        return new GameConfigLevelInfo
        {
            typeId = typeId, title = "LEVEL_" + level, musicId = "Music_" + name, musicDelay = 0.5, speed = speed,
            menuPrefab = "UI/Level/" + name + "Menu", titleBg = "UI/Level/" + name + "TitleBg",
            menuItemBg = "UI/Level/" + name + "ItemBg", coverImg = "UI/Level/" + name + "Cover",
        };
    }

    static GameConfigShop Shop(int typeId, string title, string prefabPath, bool isQuickBuy)
    {
        // The description is derived from the title; for example, LB_SHOP_NOTE becomes
        // LB_SHOP_NOTE_DESC.
        return new GameConfigShop { typeId = typeId, title = title, description = title + "_DESC", prefabPath = prefabPath, isQuickBuy = isQuickBuy };
    }

    /// <summary>
    /// Goods typeIds are shopId * 100 plus a running index; for example, 402 is the second row of
    /// shop 4. priceValue is a string, so IAP prices like 1.99 and the ad marker -1 share one
    /// field.
    /// </summary>
    static GameConfigGood Good(int typeId, int shopId, int goodsId, string goodsName, string goodsIcon, int goodsAmount, int priceType, string priceValue, bool buyOnce)
    {
        return new GameConfigGood { typeId = typeId, shopId = shopId, goodsId = goodsId, goodsName = goodsName, goodsIcon = goodsIcon, goodsAmount = goodsAmount, priceType = priceType, priceValue = priceValue, buyOnce = buyOnce };
    }

    static GameConfigSetting Setting(int typeId, string name, bool enable, bool onlyDebug)
    {
        // One enable flag sets both enableAndroid and enableIos, so rows built here never differ
        // by platform.
        return new GameConfigSetting { typeId = typeId, name = name, enableAndroid = enable, enableIos = enable, onlyDebug = onlyDebug };
    }

    static GameConfigActorSound Sound(string key, string file, bool isLoop)
    {
        // isLoop is true only for the music rows and false for the button and dialog sounds.
        return new GameConfigActorSound { key = key, file = file, isLoop = isLoop };
    }
}
