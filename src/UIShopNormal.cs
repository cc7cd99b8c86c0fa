/*
 * Lists a shop's goods by cloning a hidden template row once for each shown item and handing each
 * clone its goods info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIShopNormal : UIShopBase
{
    private enum TAG_LIST
    {
        ShopItemNormal,
    }

    private Transform shopItemTemp;
    private List<GameObject> items = new List<GameObject>();

    // Use this for initialization
    void Awake()
    {
        Install(typeof(TAG_LIST));
        shopItemTemp = GetChildComponent<Transform>(TAG_LIST.ShopItemNormal.ToString());
        // The template itself stays hidden; only its clones are shown.
        Show(shopItemTemp.gameObject, false);
    }

    /// <summary>
    /// Inits the info.
    /// </summary>
    /// <param name="info">Shop info.</param>
    /// <param name="isFullShow">If set to <c>true</c> is full show (whether to show all the goods of this shop, free ones included).</param>
    public override void InitInfo(ShopInfo info,bool isFullShow)
    {
        // Items from an earlier InitInfo call are destroyed first, so calling it again rebuilds
        // the list instead of adding to it.
        if (items.Count > 0)
        {
            items.ForEach(item => { Destroy(item); });
            items.Clear();
        }

        if (info != null && info.GoodsList.Count > 0 && shopItemTemp != null)
        {
            info.GoodsList.ForEach(goods =>
                {
                    // Free goods appear only when isFullShow is true; UIShop passes false, so they
                    // are left out there.
                    if (!goods.isFree() || isFullShow)
                    {
                        GameObject item = GameUIUtil.AddObjToParent(shopItemTemp.gameObject, transform, false);
                        if (item)
                        {
                            UIShopNormalItem shopItem = item.GetComponent<UIShopNormalItem>();
                            if (!shopItem)
                            {
                                // Adds the item script if the cloned template lacks it.
                                shopItem = item.AddComponent<UIShopNormalItem>();
                            }
                            shopItem.InitInfo(goods);
                            items.Add(item);
                        }
                    }
                });
        }
        else
        {
            // With no info, no goods or no template, only this component is destroyed and its
            // GameObject remains.
            Destroy(this);
        }
    }
}
