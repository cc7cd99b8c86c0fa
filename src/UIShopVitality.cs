/*
 * A vitality shop entry. Awake registers the tagged children and the buy button's click handler,
 * and InitInfo writes the ShopInfo description and price into the two text labels.
 */
using UnityEngine;

public class UIShopVitality : UIShopBase
{
    private enum TAG_LIST
    {
        Button_Vitality,
        image_Vitality,
        Text_VitalityDes,
        Text_VitalityPrice,
    }

    #region 对象池相关

    private static UnityEngine.Events.UnityAction onAction;

    #endregion

    #region Unity Methods

    void Awake()
    {
        Install(typeof(TAG_LIST));
        AddButtonOnClick(TAG_LIST.Button_Vitality.ToString(), () =>
        {
        });
    }

    #endregion

    #region public

    public override void InitInfo(ShopInfo info, bool isFullShow)
    {
        // The description is written before the price, and both labels are looked up by enum
        // member name.
        SetText(TAG_LIST.Text_VitalityDes.ToString(), info.description);
        SetText(TAG_LIST.Text_VitalityPrice.ToString(), string.Format("{0}$",info.price));
    }
    #endregion
}
