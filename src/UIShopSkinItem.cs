/*
 * One entry in the skin scroll. It shows the skin's image and name and reports clicks by index.
 * Its label reads equipped, owned or a price, based on the user's last skin and ShopManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIShopSkinItem : IUIWidget
{
    private enum TAG_LIST
    {
        image_Role,
        Button_Role,
        Text_Name,
        Text_Price,
        image_Yinfu,
    }

    private Transform imageTrans;
    /// <summary>
    /// Public so UIShopSkin can set the font size of the name.
    /// </summary>
    [HideInInspector]
    public Text textName;
    private Image imgYinfu;
    // Use this for initialization
    void Awake()
    {
        Install(typeof(TAG_LIST));
        imageTrans = Child[TAG_LIST.image_Role.ToString()].transform;
        textName = GetChildComponent<Text>(TAG_LIST.Text_Name.ToString());
        imgYinfu = GetChildComponent<Image>(TAG_LIST.image_Yinfu.ToString());
    }

    public void Init(int index,int shopType,Action<int> onSkinClick)
    {
        // index selects both the skin here and the goods entry in UpdateInfo, so it must be valid
        // in Skins and in the shop type's goods list.
        SkinInfo skin = BaseObserver.GetSingleton<ShopManager>().Skins[index];
        Image image = Instantiate(GameUIUtil.getPrefeb<Image>(skin.imagePath), imageTrans);
        image.transform.localPosition = Vector3.zero;
        image.transform.localScale = Vector3.one;
        SetText(TAG_LIST.Text_Name.ToString(), skin.skinName);
        AddButtonOnClick(TAG_LIST.Button_Role.ToString(),() => {
            // The closure captures index, so each button reports its own item.
            onSkinClick(index);
        });
        UpdateInfo(index,shopType);
    }

    public void UpdateInfo(int index,int shopType)
    {
        int lastSkinId =  BaseObserver.GetSingleton<GameUser>().GetLastSkin();
        // Makes the same three-way choice as UIShopSkin.UpdateMaskPrice, except that an owned skin
        // is labelled SKIN_UNEQUIPPED rather than SKIN_EQUIP.
        if (BaseObserver.GetSingleton<ShopManager>().Skins.FindIndex(s=>s.typeId == lastSkinId) == index)//当前装备的
        {
            SetText(TAG_LIST.Text_Price.ToString(), "SKIN_EQUIPPED");
            imgYinfu.enabled = false;
        }
        else
        {
            int skinTypeId = BaseObserver.GetSingleton<ShopManager>().Skins[index].typeId;
            if (BaseObserver.GetSingleton<ShopManager>().IsSkinUnlock(skinTypeId))
            {
                SetText(TAG_LIST.Text_Price.ToString(), "SKIN_UNEQUIPPED");
                imgYinfu.enabled = false;
            }
            else
            {
                // The goods list is fetched again on every call rather than kept.
                List<GoodsInfo> goodsInfos = BaseObserver.GetSingleton<ShopManager>().getGoodsByShopType(shopType);
                GoodsInfo goodsInfo = goodsInfos[index];
                string priceStr = goodsInfo.GetPriceStr(false);
                // The image_Yinfu image shows only for goods where isIAPType() is false.
                if (goodsInfo.isIAPType())
                    imgYinfu.enabled = false;
                else
                    imgYinfu.enabled = true;
                SetText(TAG_LIST.Text_Price.ToString(), priceStr);
            }
        }
    }
}
