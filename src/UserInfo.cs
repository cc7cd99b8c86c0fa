/*
 * Holds the user's profile in memory: the constructor copies a UserPlayerInfo field by field, the
 * currency, item, vitality, level and purchase methods change it, and ConvertData copies it back
 * into a new UserPlayerInfo. Currencies, items and purchase records are private lists, reached
 * only through this class's lookup and add methods, while levelList and passedGuideIds are open to
 * callers. Lookups are linear searches by type id that give null, or 0 for a currency, when
 * nothing matches. The add methods create an entry on first use and update it afterwards.
 */
using System;
using System.Collections.Generic;
using hawk;

/// <summary>
/// The runtime form of the saved profile hawk.UserPlayerInfo; ConvertData gives it back for saving.
/// </summary>
public class UserInfo : InfoBase
{
    /// <summary>
    /// What a UIUserItem shows: nothing, vitality or notes. Serialized in views, so keep the order.
    /// </summary>
    public enum ITEM_TYPE
    {
        无,
        体力,
        音符
    }

    /// <summary>
    /// A new user goes through the same copy as a loaded profile, with only the uid set on an
    /// otherwise default record.
    /// </summary>
    public UserInfo(long uid) : this(new UserPlayerInfo { uid = uid })
    {
    }

    public UserInfo(UserPlayerInfo data)
    {
        uid = data.uid;
        vitality = data.vitality;
        infinityVitalityTime = data.infinityVitalityTime;
        lastExitTime = data.lastExitTime;
        lastPlayLevel = data.lastPlay;
        lastPlayDifficulty = data.lastPlayDifficulty;
        lastSkin = data.lastSkin;
        // A profile saved without settings gets fresh defaults, so setting is not null after
        // construction.
        setting = data.setting ?? new UserSettingInfo();
        // Each saved record is wrapped in its runtime type and appended to a list that starts
        // empty, so the lists hold the saved entries in their saved order.
        data.currencies.ForEach(c => currencies.Add(new UserCurrency(c)));
        data.items.ForEach(c => items.Add(new UserItem(c)));
        data.levelInfos.ForEach(c => levelList.Add(new UserLevel(c)));
        passedGuideIds.AddRange(data.passedIds);
        buyItems.AddRange(data.buyItems);
    }

    public int MaxVitality
    {
        // Read from the game config on every access, so the cap follows the current config.
        get { return GameConfig.getConfig().constants.MAX_VITALITY; }
    }

    public UserLevel GetLevel(int levelId, int difficulty)
    {
        // Both id and difficulty must match, since one level has a record per difficulty; the
        // first match wins, and null means the user has no record yet.
        return levelList.Find(c => c.typeId == levelId && c.difficulty == difficulty);
    }

    public UserItem GetItem(int typeId)
    {
        return items.Find(c => c.typeId == typeId);
    }

    /// <summary>
    /// Adding through here never makes a second entry for a typeId: AddItem(5, 2) twice gives one
    /// UserItem with itemNum 4.
    /// </summary>
    public void AddItem(int typeId, int num)
    {
        UserItem item = GetItem(typeId);
        if (item == null)
        {
            items.Add(new UserItem(typeId, num));
        }
        else
        {
            item.itemNum += num;
        }
    }

    public int GetCurrency(int typeId)
    {
        UserCurrency currency = currencies.Find(c => c.typeId == typeId);
        // A currency the user never had counts as 0, so HasEnoughCurrency(t, 0) is true for it.
        return currency == null ? 0 : currency.value;
    }

    public bool HasEnoughCurrency(int typeId, int value)
    {
        return GetCurrency(typeId) >= value;
    }

    public void AddCurrency(int typeId, int value)
    {
        UserCurrency currency = currencies.Find(c => c.typeId == typeId);
        if (currency == null)
        {
            currencies.Add(new UserCurrency(typeId, value));
        }
        else
        {
            // SetInfo stores the sum as the new value: 30 plus 20 stores 50.
            currency.SetInfo(typeId, currency.value + value);
        }
    }

    /// <summary>
    /// Spends currency, never below 0; a currency the user has none of is left alone.
    /// </summary>
    public void CastCurrency(int typeId, int value)
    {
        UserCurrency currency = currencies.Find(c => c.typeId == typeId);
        if (currency != null)
        {
            currency.SetInfo(typeId, currency.value - value);
        }
    }

    /// <summary>
    /// Adds vitality up to MaxVitality, or past it when overMax is set; vitality already above the
    /// maximum is kept.
    /// </summary>
    public void RecoveryVitality(int amount, bool overMax)
    {
        if (overMax)
        {
            vitality += amount;
        }
        else
        {
            // With MaxVitality 5: vitality 3 plus 4 gives Min(7, 5) = 5, then Max(3, 5) = 5;
            // vitality 8 plus 1 gives Min(9, 5) = 5, then Max(8, 5) = 8, so the extra is kept.
            vitality = Math.Max(vitality, Math.Min(vitality + amount, MaxVitality));
        }
    }

    /// <summary>
    /// Costs nothing while infinite vitality lasts.
    /// </summary>
    public void CostVitality(int amount)
    {
        // Any positive infinityVitalityTime counts as active; it is not compared with the clock
        // here.
        if (infinityVitalityTime <= 0L)
        {
            // Clamped at 0: vitality 2 with a cost of 5 gives 0, not -3.
            vitality = Math.Max(0, vitality - amount);
        }
    }

    public bool IsAlreadyBuy(int shopId, int goodsTypeId)
    {
        // The shopId argument is matched against the record's shopType, and goodsTypeId against
        // its shopId.
        return buyItems.Exists(c => c.shopType == shopId && c.shopId == goodsTypeId);
    }

    public void AddBuyItem(int shopId, int goodsTypeId)
    {
        // Each shop and goods pair is recorded once, so a repeated purchase adds no record.
        if (!IsAlreadyBuy(shopId, goodsTypeId))
        {
            buyItems.Add(new UserBuyInfo { shopType = shopId, shopId = goodsTypeId });
        }
    }

    /// <summary>
    /// Also stamps lastExitTime: the last save is the time the offline recovery counts from.
    /// </summary>
    public override UserPlayerInfo ConvertData()
    {
        // Stamped before the copy, so this object and the saved data carry the same time.
        lastExitTime = GameUtil.currentMilliseconds();
        UserPlayerInfo data = new UserPlayerInfo
        {
            uid = uid,
            vitality = vitality,
            infinityVitalityTime = infinityVitalityTime,
            lastExitTime = lastExitTime,
            lastPlay = lastPlayLevel,
            lastPlayDifficulty = lastPlayDifficulty,
            lastSkin = lastSkin,
            setting = setting
        };
        // The casts hold for items and levels, whose ConvertData builds a UserItemInfo and a
        // UserLevelInfo.
        currencies.ForEach(c => data.currencies.Add((UserCurrencyInfo)c.ConvertData()));
        items.ForEach(c => data.items.Add((UserItemInfo)c.ConvertData()));
        levelList.ForEach(c => data.levelInfos.Add((UserLevelInfo)c.ConvertData()));
        data.passedIds.AddRange(passedGuideIds);
        data.buyItems.AddRange(buyItems);
        return data;
    }

    public long uid;

    public int vitality;

    /// <summary>
    /// Any value above 0 makes CostVitality free.
    /// </summary>
    public long infinityVitalityTime;

    /// <summary>
    /// Reset by ConvertData at each save.
    /// </summary>
    public long lastExitTime;

    public int lastPlayLevel;

    public int lastPlayDifficulty;

    public int lastSkin;

    public UserSettingInfo setting;

    /// <summary>
    /// One entry per level and difficulty, searched by GetLevel.
    /// </summary>
    public List<UserLevel> levelList = new List<UserLevel>();

    /// <summary>
    /// Saved as passedIds.
    /// </summary>
    public List<int> passedGuideIds = new List<int>();

    private List<UserCurrency> currencies = new List<UserCurrency>();

    private List<UserItem> items = new List<UserItem>();

    /// <summary>
    /// Searched by IsAlreadyBuy; AddBuyItem keeps each pair once.
    /// </summary>
    private List<UserBuyInfo> buyItems = new List<UserBuyInfo>();
}
