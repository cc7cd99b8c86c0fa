/*
 * A note shop entry. Awake registers the TAG_LIST children and the buy button, then InitInfo fills
 * the description and dollar-suffixed price labels from a ShopInfo.
 */
using UnityEngine;

public class UIShopNote : UIShopBase
{
    private enum TAG_LIST
    {
        Button_Note,
        Text_NoteDes,
        Text_NotePrice,
    }

    #region 对象池相关

    private static UnityEngine.Events.UnityAction onAction;

    #endregion

    #region Unity Methods

    void Awake()
    {
        Install(typeof(TAG_LIST));
        AddButtonOnClick(TAG_LIST.Button_Note.ToString(), () =>
        {
        });
    }

    #endregion

    #region public

    public override void InitInfo(ShopInfo info, bool isFullShow)
    {
        SetText(TAG_LIST.Text_NoteDes.ToString(), info.description);
        // string.Format puts the price before "$", so a price of 1.99 reads "1.99$".
        SetText(TAG_LIST.Text_NotePrice.ToString(), string.Format("{0}$",info.price));
    }
    #endregion
}
