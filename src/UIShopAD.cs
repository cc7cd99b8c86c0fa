/*
 * A shop entry for removing ads. Awake binds the children named in TAG_LIST, and InitInfo copies
 * the ShopInfo description and price into their labels.
 */
using UnityEngine;

public class UIShopAD : UIShopBase
{
    private enum TAG_LIST
    {
        Button_AD,
        Text_RemoveAD,
        Text_ADPrice,
    }

    #region 对象池相关

    private static UnityEngine.Events.UnityAction onAction;

    #endregion

    #region Unity Methods

    void Awake()
    {
        Install(typeof(TAG_LIST));
        AddButtonOnClick(TAG_LIST.Button_AD.ToString(), () =>
        {
        });
    }

    #endregion

    #region public

    public override void InitInfo(ShopInfo info, bool isFullShow)
    {
        SetText(TAG_LIST.Text_RemoveAD.ToString(), info.description);
        // The price label appends a dollar sign, so a price of 3 reads "3$".
        SetText(TAG_LIST.Text_ADPrice.ToString(), string.Format("{0}$", info.price));
    }
    #endregion
}
