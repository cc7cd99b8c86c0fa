/*
 * A gift shop entry that binds its tagged children on Awake and, when InitInfo runs, shows the
 * ShopInfo price with a trailing dollar sign.
 */
using UnityEngine;

public class UIShopGift : UIShopBase
{
    private enum TAG_LIST
    {
        Button_Gift,
        image_Gift,
        Text_GiftDes,
        Text_GiftPrice,
        Text_GiftDiscount,
    }

    #region 对象池相关

    private static UnityEngine.Events.UnityAction onAction;

    #endregion

    #region Unity Methods

    void Awake()
    {
        // Install takes the whole enum, and the member names passed as strings afterwards match
        // the tags it registers.
        Install(typeof(TAG_LIST));
        AddButtonOnClick(TAG_LIST.Button_Gift.ToString(), () =>
        {
        });
    }

    #endregion

    #region public

    public override void InitInfo(ShopInfo info, bool isFullShow)
    {
        SetText(TAG_LIST.Text_GiftPrice.ToString(), string.Format("{0}$",info.price));
    }
    #endregion
}
