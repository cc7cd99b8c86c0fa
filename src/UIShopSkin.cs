/*
 * Skin shop panel with three parts: a centering horizontal scroll of skin items, a 3D preview of
 * the centered skin, and a buy-or-equip button with a price label. The goods list and
 * ShopManager.Skins share their indexing, so index i names the same skin in both, in skinItems and
 * in the scroll. InitInfo loads the goods. Start then waits for the scroll content, builds the
 * items, subscribes to skin updates and shows the first skin. After that, a drag, an item click or
 * a skin update refreshes the preview and the labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class UIShopSkin : UIShopBase
{
    private enum TAG_LIST
    {
        UI_Role,
        RoleRoot,
        ScrollRect_Skin,
        Button_BuySkin,
        Text_MaskPrice,
        image_MaskYinfu,
    }

    /// <summary>
    /// Filled by InitInfo; entry i must match ShopManager.Skins[i].
    /// </summary>
    private List<GoodsInfo> goodsInfos = new List<GoodsInfo>();
    /// <summary>
    /// Index centered at startup; it keeps its default of 0, so the panel opens with the first skin
    /// centered.
    /// </summary>
    private int InitGoodsIndex;
    private UIScrollRectCenter uiScrollRectCenter;
    private List<UIShopSkinItem> skinItems = new List<UIShopSkinItem>();
    private Transform uiRoleRoot;
    private GameObject uiFoundation;
    private GameObject uiRole;
    private Transform roleRoot;
    private ShopManager shopManager;
    const float RoleScaleFactor = 1f;

    // Use this for initialization
    void Awake()
    {
        Install(typeof(TAG_LIST));
        shopManager = BaseObserver.GetSingleton<ShopManager>();
        uiRoleRoot = Child[TAG_LIST.UI_Role.ToString()].transform;
        roleRoot = Child[TAG_LIST.RoleRoot.ToString()].transform;
        // The role root is moved to the scene root, keeping its world position, so it no longer
        // moves or is destroyed with the panel; OnDestroy removes it.
        roleRoot.SetParent(null, true);

        uiScrollRectCenter = GetChildComponent<UIScrollRectCenter>(TAG_LIST.ScrollRect_Skin.ToString());
        uiScrollRectCenter.OnHorizontalDragEnd += OnHorizontalDragEnd;

        AddButtonOnClick(TAG_LIST.Button_BuySkin.ToString(), () =>
            {
                // Acts only on a valid centered index other than the last skin. With 5 skins,
                // indices 0 to 3 act, while -1 and 4 do nothing.
                if (uiScrollRectCenter._curCenterChildIndex != shopManager.Skins.Count - 1 && uiScrollRectCenter._curCenterChildIndex >= 0)
                {
                    // A locked skin is bought. An unlocked skin becomes the user's last skin, and
                    // an UpdateSkinInfoArg event is sent.
                    if(!shopManager.IsSkinUnlock(goodsInfos[uiScrollRectCenter._curCenterChildIndex].goodsId))
                    {
                        shopManager.BuyGoods(goodsInfos[uiScrollRectCenter._curCenterChildIndex]);
                    }
                    else
                    {
                        BaseObserver.GetSingleton<GameUser>().SetLastSkin(goodsInfos[uiScrollRectCenter._curCenterChildIndex].goodsId);

                        new UpdateSkinInfoArg().SendEvent();
                    }
                }
            });
    }

    void Start()
    {
        // When UIShop creates this panel it calls InitInfo right after instantiation, before Start
        // runs, so goodsInfos is filled before the items are built.
        StartCoroutine(OnScrollRectCenterInit());
    }

    bool OnUpdateSkininfo(IEvent evt)
    {
        // The hook outlives a closed panel (UIShop instantiates it, so UnloadWidget never removes it).
        if (!this)
        {
            return false;
        }
        UpdateItemInfo(ShopType);
        UpdateMaskPrice(uiScrollRectCenter._curCenterChildIndex);

        return true;
    }

    /// <summary>
    /// Both arguments are ignored; goods are looked up by ShopType, which must be set before this
    /// call.
    /// </summary>
    public override void InitInfo(ShopInfo info,bool isFullShow)
    {
        goodsInfos = shopManager.getGoodsByShopType(this.ShopType);
    }


    void OnHorizontalDragEnd()
    {
        UpdateShowInfo(uiScrollRectCenter._curCenterChildIndex);
    }


    IEnumerator OnScrollRectCenterInit()
    {
        yield return new UnityEngine.WaitUntil(() =>
        {
            return uiScrollRectCenter._content;
        });

        if (uiScrollRectCenter._content)
        {
            // InitScrollRectSkin is handed to the scroll view so it can build the items under that
            // content.
            uiScrollRectCenter.Init(InitGoodsIndex, InitScrollRectSkin);
        }

        if (skinItems != null)
        {
            SubscribeEvent(ActionEventDefine.EVENT_ID_UPDATE_SKININFO, OnUpdateSkininfo);
        }

        UpdateShowInfo(InitGoodsIndex);

        yield return 0;
    }

    void InitScrollRectSkin()
    {
        if (goodsInfos != null)
        {
            for (int i = 0; i < goodsInfos.Count; i++)
            {
                // Creates one item per goods entry and gives it its own index, so the item and its
                // click map to the same skin.
                UIShopSkinItem skinItem = Instantiate(GameUIUtil.getPrefeb<UIShopSkinItem>("UI/Shop/UIShop_SkinItem"),uiScrollRectCenter._content);
                skinItem.transform.localPosition = Vector3.zero;
                skinItem.transform.localScale = Vector3.one;
                skinItems.Add(skinItem);
                skinItem.Init(i,ShopType,OnSkinClick);
            }
        }
    }

    void OnSkinClick(int index)
    {
        // Clicks on the centered item, or clicks made while the scroll is still moving, are
        // ignored.
        if (index != uiScrollRectCenter._curCenterChildIndex && !uiScrollRectCenter.isMoving)
        {
            uiScrollRectCenter._curCenterChildIndex = index;
            uiScrollRectCenter.SetItemToCenter(index, ScrollDir.Horizontal);
            UpdateShowInfo(index);
        }
    }

    void UpdateShowInfo(int index)
    {
        if (uiRole)
        {
            Destroy(uiRole);
        }

        if (uiFoundation)
        {
            Destroy(uiFoundation);
        }
        // index must be valid in both Skins and skinItems; -1 would throw here.
        SkinInfo skin = shopManager.Skins[index];
        GameUIUtil.setPrefebOnParentAsync(skin.uiFoundation, uiRoleRoot, true, prefab =>
            {
                // A base from an earlier, slower load is replaced, not left beside this one.
                if (uiFoundation)
                {
                    Destroy(uiFoundation);
                }
                uiFoundation = prefab;
                // The first sibling is drawn first, so the base stays behind the other children of
                // the role root.
                prefab.transform.SetAsFirstSibling();
                prefab.transform.localPosition = Vector3.zero;
                prefab.transform.localScale = Vector3.one;
            });

        GameUIUtil.setPrefebOnParentAsync(skin.uiRole, roleRoot, true, prefab =>
            {
                if (uiRole)
                {
                    Destroy(uiRole);
                }
                uiRole = prefab;
                prefab.transform.localScale = Vector3.one * RoleScaleFactor;
            });

        UpdateMaskPrice(index);

        skinItems[index].textName.fontSize = 50;
        for (int i = 0; i < skinItems.Count; i++)
        {
            if (i == index)
                continue;
            skinItems[i].textName.fontSize = 50;
        }
    }

    void UpdateMaskPrice(int index)
    {
        if (index < 0)
            return;

        int lastSkinId = BaseObserver.GetSingleton<GameUser>().GetLastSkin();

        // FindIndex gives -1 when the last skin is not in Skins, and -1 never matches because
        // negative indexes already returned above.
        if (shopManager.Skins.FindIndex(s => s.typeId == lastSkinId) == index)//当前装备的
        {
            SetText(TAG_LIST.Text_MaskPrice.ToString(),"SKIN_EQUIPPED");
            GetChildComponent<Image>(TAG_LIST.image_MaskYinfu.ToString()).enabled = false;
        }
        else
        {
            int skinTypeId = BaseObserver.GetSingleton<ShopManager>().Skins[index].typeId;
            if (shopManager.IsSkinUnlock(skinTypeId))
            {
                SetText(TAG_LIST.Text_MaskPrice.ToString(),"SKIN_EQUIP");
                GetChildComponent<Image>(TAG_LIST.image_MaskYinfu.ToString()).enabled = false;
            }
            else
            {
                GoodsInfo goodsInfo = goodsInfos[index];
                string priceStr = goodsInfo.GetPriceStr(false);
                // The image_MaskYinfu image is hidden when goodsInfo.isIAPType() is true and shown
                // otherwise.
                GetChildComponent<Image>(TAG_LIST.image_MaskYinfu.ToString()).enabled = !goodsInfo.isIAPType();
                SetText(TAG_LIST.Text_MaskPrice.ToString(), priceStr);
            }
        }
    }

    void UpdateItemInfo(int shopType)
    {
        if (skinItems != null)
        {
            for(int i = 0; i < skinItems.Count;i++)
            {
                skinItems[i].UpdateInfo(i, shopType);
            }
        }
    }

    void OnDestroy()
    {
        if (roleRoot)
        {
            // roleRoot was detached in Awake, so it is not destroyed with the panel and must be
            // removed here.
            Destroy(roleRoot.gameObject);
        }
    }

}
