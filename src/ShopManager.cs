/*
 * Builds shop, goods and skin wrappers from GameConfig and runs purchases against the current
 * user. InitContainer must run first, because price filling, lookups and purchase completion all
 * search the lists it fills. When PURCHASE_INIT arrives, the localized store price is copied into
 * each in-app-purchase good. BuyGoods checks buy-once limits and funds. It then either sends a
 * PURCHASE event with the store SKU or finishes at once through OnBuyResult. AddIAPBuyAmount maps
 * a SKU back to a good and finishes it through the same OnBuyResult path.
 */
using System;
using System.Collections.Generic;
using hawk;
using UnityEngine;
using UnityEngine.Purchasing;

public class ShopManager : BaseObserver
{
    private List<SkinInfo> skins = new List<SkinInfo>();
    public List<SkinInfo> Skins
    {
        get { return skins; }
    }

    private List<ShopInfo> shops = new List<ShopInfo>();
    public List<ShopListInfo> ShopListInfos = new List<ShopListInfo>();
    public List<ShopInfo> Shops
    {
        get
        {
            return shops;
        }
    }

    /// <summary>
    /// Matches the shop's typeId against the argument and returns the first match, or null when
    /// none matches.
    /// </summary>
    public ShopInfo getShop(int shopId)
    {
        return shops.Find(s => s.typeId == shopId);
    }

    //获取商店物品信息
    public List<GoodsInfo> getGoodsByShopType(int shopType)
    {
        ShopInfo shopinfo = getShop(shopType);
        if (shopinfo != null)
        {
            return shopinfo.GoodsList;
        }
        else
        {
            return null;
        }
    }

    public ShopManager()
    {

    }

    void Awake()
    {
        // Prices stay at their config text until this event fires after InitContainer has filled
        // the shops.
        SubscribeEvent(EVENTTYPE.PURCHASE_INIT, this.OnPurchaseInit);
    }

    /// <summary>
    /// Written only by OnPurchaseInit and read only by GetDebugString.
    /// </summary>
    private Dictionary<string, string> IapInfoList = new Dictionary<string, string>();//<cid 美元字符串>
    /// <summary>
    /// For each IAP good, the IAP config entry is looked up by the good's priceType, then the store
    /// product by that entry's an_sku. Goods with no config entry or no product keep their earlier
    /// price text.
    /// </summary>
    private bool OnPurchaseInit(IEvent evt) {
        PurchaseInitEventArgs args = evt.Args as PurchaseInitEventArgs;
        IapInfoList.Clear();

        foreach (var shopInfo in shops)
        {
            List<GoodsInfo> goodList = shopInfo.GoodsList;
            foreach (GoodsInfo goods in goodList)
            {
                //赋值价格文本
                if (goods.isIAPType())
                {
                    var iapStr = GameConfig.getConfig().iAPs.Find(c => c.typeId == goods.priceType);
                    if (iapStr == null)
                    {
                        continue;
                    }
                    string sku = iapStr.an_sku;
                    var product = args.Products.WithID(sku);
                    if (product != null)
                    {
                        // The price is also stored on the shared config entry, so every good with
                        // the same priceType gets the same string.
                        iapStr.price = product.metadata.localizedPriceString;
                        goods.SetPriceStr(iapStr.price);
                        IapInfoList[sku] = iapStr.price;
                    }
                    

                }
            }
        }

        return false;
    }

    /// <summary>
    /// Clears and rebuilds everything, so calling it again leaves no duplicates. Shops are built
    /// before goods because each good is attached by shopId. Goods whose shopId matches no shop are
    /// dropped.
    /// </summary>
    public void InitContainer()
    {
        Skins.Clear();
        foreach (var info in GameConfig.getConfig().skins)
        {
            Skins.Add(new SkinInfo(info));
        }

        Shops.Clear();
        foreach (var info in GameConfig.getConfig().shops)
        {
            Shops.Add(new ShopInfo(info));
        }

        var goodsList = GameConfig.getConfig().goods;
        for (int i = 0; i < goodsList.Count; ++i)
        {
            var good = goodsList[i];
            var shop = getShop(good.shopId);
            if (shop != null)
            {
                shop.AddGoods(new GoodsInfo(goodsList[i]));
            }
        }
    }

    /// <summary>
    /// The checks run in order: buy-once already owned, then free, IAP or affordable. For example,
    /// priceValue 12.7 is truncated to 12 for the currency check.
    /// </summary>
    public void BuyGoods(GoodsInfo goodsInfo)
    {
        if (goodsInfo == null)
        {
            return;
        }

        UserInfo userInfo = GetSingleton<GameUser>().UserInfo;
        if (goodsInfo.IsBuyOnce() && (userInfo.IsAlreadyBuy(goodsInfo.shopId, goodsInfo.typeId)))
        {
            GameUIUtil.showDialog("LB_ALREADY_BUY", "LB_YES", null);
            return;
        }

        // IAP goods skip the funds check here, since their price is paid through the store.
        if (goodsInfo.isFree() || goodsInfo.isIAPType() || userInfo.HasEnoughCurrency(goodsInfo.priceType, (int)goodsInfo.priceValue))
        {
            //购买的是IAP，根据SKU购买
            if (goodsInfo.isIAPType())
            {
                var item = GameConfig.getConfig().iAPs.Find(c => c.typeId == goodsInfo.priceType);
                if (item != null)
                {
                    // On this path only the purchase request is sent, and OnBuyResult is not
                    // called.
                    new SimpleEventArgs(item.an_sku).SendEvent(EVENTTYPE.PURCHASE);
                }
                else
                {
                    GameUtil.LogError("BuyGoods", "no such iap item:" + goodsInfo.priceType);
                }

            }
            else
            {
                OnBuyResult(goodsInfo, goodsInfo.priceType, goodsInfo.priceValue);
            }
        }
        else
        {
            // Reached when the good is neither free nor IAP and the user lacks the currency.
            new OpenPayListArg(5).SendEvent();
        }
    }

    /// <summary>
    /// Shows the success dialog and announces the purchase. It then deducts the truncated price,
    /// applies skin or infinite-vitality effects, and records the purchase.
    /// </summary>
    public void OnBuyResult(GoodsInfo goodsInfo, int priceType, float priceValue)
    {
        UserInfo userInfo = GetSingleton<GameUser>().UserInfo;
        GameUIUtil.showDialog(MonoBehaviourSingleton<LangProxy>.GetSingleton().getText("LB_BUY_SUCCESS"), "LB_YES", null);
        new BuyGoodsArg(goodsInfo.goodsId, goodsInfo.goodsAmount, priceValue).SendEvent();

        //扣费
        userInfo.CastCurrency(priceType, (int)priceValue);

        //发货
        //换肤
        if (GameUtil.GetItemType(goodsInfo.goodsId) == GameConfig.getConfig().constants.TYPE_SKIN)
        {
            GetSingleton<GameUser>().SetLastSkin(goodsInfo.goodsId);

            new UpdateSkinInfoArg().SendEvent();
        }
        else if (goodsInfo.goodsId == GameConfig.getConfig().constants.TYPE_VITALITY_INFINIT)
        {
            new BuyInfinityVitalityArg(goodsInfo.goodsAmount).SendEvent();            
        }

        // This record is what the buy-once check in BuyGoods reads on later attempts.
        userInfo.AddBuyItem(goodsInfo.shopId, goodsInfo.typeId);
    }

    public bool IsSkinUnlock(SkinInfo skinInfo)
    {
        return IsSkinUnlock(skinInfo.typeId);
    }

    /// <summary>
    /// A skin counts as unlocked when the user holds any item with that id.
    /// </summary>
    public bool IsSkinUnlock(int infoId)
    {
        UserItem item = GetSingleton<GameUser>().UserInfo.GetItem(infoId);
        if (item != null)
        {
            return true;
        }
        return false;
    }

    // 添加Iap购买次数
    internal void AddIAPBuyAmount(string sku)
    {
        GameConfigIAP config = GameConfig.getConfig().iAPs.Find(c => c.an_sku == sku);
        if (config != null)
        {

            GoodsInfo goodsInfo = null;
            for (int i = 0; i < shops.Count; i++)
            {
                ShopInfo shopInfo = shops[i];

                goodsInfo = shopInfo.GetGoodsInfoByPriceType(config.typeId);

                if (goodsInfo != null)
                {
                    break; //找到对象了就可以退出循环了
                }
            }

            if (goodsInfo != null)
            {
                OnBuyResult(goodsInfo, goodsInfo.priceType, goodsInfo.priceValue);
            }
        }
    }
    /// <summary>
    /// Yields one "sku,price" line per product priced in the last purchase init, and only the
    /// header before that.
    /// </summary>
    public string GetDebugString()
    {
        string str = "\n计费信息";
        foreach (KeyValuePair<string, string> pair in IapInfoList)
        {
            str += "\n" + pair.Key + "," + pair.Value;
        }

        return str;
    }
}

/// <summary>
/// Wraps one goods config entry with a display price string that can be replaced once store prices
/// are known.
/// </summary>
public class GoodsInfo
{
    private GameConfigGood config;
    private string _priceStr;
    public GoodsInfo(GameConfigGood goodConfig)
    {
        config = goodConfig;
        // A config price of "-1" is shown as "???" until SetPriceStr supplies a real string.
        if (config.priceValue == "-1") {
            _priceStr = "???";
        } else {
            _priceStr = config.priceValue;
        }
    }

    public bool IsBuyOnce()
    {
        return config.buyOnce;
    }
    public int typeId { get { return config.typeId; } }
    public int shopId { get { return config.shopId; } }
    public int goodsId { get { return config.goodsId; } }
    public string goodsName { get { return config.goodsName; } }
    public string goodsIcon { get { return config.goodsIcon; } }
    public int goodsAmount { get { return config.goodsAmount; } }
    /// <summary>
    /// A priceType of -1 marks goods obtained by watching an ad.
    /// </summary>
    public bool isGetByAD() { return priceType == -1; }
    public bool isFree()
    {
        // For example, a non-IAP good priced "0" is free, while one priced "-1" is not.
        return (!isIAPType()) && priceValue == 0;
    }

    public int priceType { get { return config.priceType; } }
    /// <summary>
    /// The config string is parsed on every read, and Convert.ToSingle throws FormatException on
    /// non-numeric text.
    /// </summary>
    public float priceValue { get { return Convert.ToSingle(config.priceValue); } }

    public void SetPriceStr(string priceStr)
    {
        _priceStr = priceStr;
    }

    /// <summary>
    /// The currency name is appended only for non-IAP goods, because IAP strings already come from
    /// the store.
    /// </summary>
    public string GetPriceStr(bool WithName = false)
    {
        if (WithName && !(isIAPType()))
        {
            return _priceStr + GameUtil.getCurrencyName(priceType);
        }
        return _priceStr;
    }

    public bool isIAPType()
    {
        // A good counts as IAP when its priceType resolves to the TYPE_RMB item type.
        return GameUtil.GetItemType(priceType) == GameConfig.getConfig().constants.TYPE_RMB;
    }
}

/// <summary>
/// Holds one shop's config and the goods InitContainer attaches to it, in config order.
/// </summary>
public class ShopInfo
{
    public GameConfigShop config;
    public ShopInfo(GameConfigShop shopConfig)
    {
        config = shopConfig;
    }

    private List<GoodsInfo> goodsList = new List<GoodsInfo>();
    public List<GoodsInfo> GoodsList
    {
        get { return goodsList; }
        set { goodsList = value; }
    }

    public bool IsShopEmpty()
    {
        return GoodsList.Count == 0;
    }


    //找到目标商品
    public GoodsInfo GetGoodsInfoByPriceType(int priceType)
    {
        //商品列表过滤器，找到目标商品
        for (int i = 0; i < this.GoodsList.Count; i++)
        {
            GoodsInfo goodsInfo = this.GoodsList[i];
            if (goodsInfo.priceType == priceType)
            {
                return goodsInfo;
            }
        }

        return null;
    }

    /// <summary>
    /// 增加物品
    /// </summary>
    public void AddGoods(GoodsInfo goodsInfo)
    {
        GoodsList.Add(goodsInfo);
    }


    #region 变量定义
    public int typeId
    {
        get
        {
            return config.typeId;
        }
    }
    public string title
    {
        get
        {
            return config.title;
        }
    }

    public string description
    {
        get
        {
            return config.description;
        }
    }

    public string prefabPath
    {
        get
        {
            return config.prefabPath;
        }
    }
    // Price text of the single-card panels (UIShopAD, UIShopGift, ...): the shop's first good.
    public string price { get { return GoodsList.Count > 0 ? GoodsList[0].GetPriceStr() : string.Empty; } }
    public int beginTime
    {
        get
        {
            return config.beginTime;
        }
    }

    public int endTime
    {
        get
        {
            return config.endTime;
        }
    }
    #endregion
}

/// <summary>
/// Read-only view of one skin config entry; uiRole reads the config's uirolePath field.
/// </summary>
public class SkinInfo
{
    public GameConfigSkin config;
    public SkinInfo(GameConfigSkin skinconfig)
    {
        config = skinconfig;
    }

    public int typeId
    {
        get
        {
            return config.typeId;
        }
    }

    public int roleId
    {
        get
        {
            return config.roleId;
        }
    }


    public string skinName
    {
        get
        {
            return config.skinName;
        }
    }


    public string imagePath
    {
        get
        {
            return config.imagePath;
        }
    }

    public string uiRole
    {
        get
        {
            return config.uirolePath;
        }
    }

    public string uiFoundation
    {
        get
        {
            return config.uiFoundation;
        }
    }
}
