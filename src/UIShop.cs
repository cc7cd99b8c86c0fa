/*
 * Fills the shop's scroll view with one instantiated panel for each non-empty shop from
 * ShopManager, and initializes each panel with its shop info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIShop : IUIWidget
{
    private enum TAG_LIST
    {
        ScrollRect_Shop,
    }

    ScrollRect scrollRect_shop;

    private List<ShopInfo> shopInfos = new List<ShopInfo>();

    // Use this for initialization
    void Awake()
    {
        Install(typeof(TAG_LIST));
        Anim = GetComponent<Animator>();
        scrollRect_shop = GetChildComponent<ScrollRect>(TAG_LIST.ScrollRect_Shop.ToString());
        // The list is taken from ShopManager and replaces the empty list created at construction.
        shopInfos = BaseObserver.GetSingleton<ShopManager>().Shops;
        InitShop();
    }

    private void InitShop()
    {
        if (shopInfos != null && scrollRect_shop.content != null)
        {
            for (int i = 0; i < shopInfos.Count; i++)
            {
                var shop = shopInfos[i];
                if (shop.IsShopEmpty())
                    continue;

                // Each shop supplies its own prefabPath, so different shops can use different
                // UIShopBase subclasses.
                GameObject shopObj = Instantiate(GameUIUtil.getPrefeb<GameObject>(shopInfos[i].prefabPath), scrollRect_shop.content);
                shopObj.transform.localPosition = Vector3.zero;
                shopObj.transform.localScale = Vector3.one;
                UIShopBase shopItem = shopObj.GetComponent<UIShopBase>();
                // ShopType is set before InitInfo because UIShopSkin.InitInfo reads it to fetch
                // its goods.
                shopItem.ShopType = shop.typeId;
                shopItem.InitInfo(shop, false);
            }
        }
    }
}
