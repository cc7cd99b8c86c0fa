/*
 * A single purchasable row in the shopping popup. Init shows the ShopListInfo description and
 * price, then makes the buy button send a currency event for the entry's goods id.
 */
using UnityEngine;

public class UIShoppingItem : IUIWidget
{
    private enum TAG_LIST
    {
        Text_Description,
        Button_Buy,
        Text_Buy,
    }

    #region Unity Methods

    void Awake()
    {
        Install(typeof(TAG_LIST));
    }
    #endregion

    #region public

    public void Init(ShopListInfo info)
    {
        SetText(TAG_LIST.Text_Description.ToString(), info.description);
        // The price goes to the label as it is, with no dollar suffix added.
        SetText(TAG_LIST.Text_Buy.ToString(), info.price);
        AddButtonOnClick(TAG_LIST.Button_Buy.ToString(), () =>
        {
            // Only goods ids 10001 and 2000 send a GetMoreCurrencyArg with that id. Any other id
            // does nothing when clicked.
            switch (info.goodsId)
            {
                case 10001:
                    new GetMoreCurrencyArg(10001).SendEvent();
                    break;
                case 2000:
                    new GetMoreCurrencyArg(2000).SendEvent();
                    break;
            }
        });
    }

    #endregion
}
