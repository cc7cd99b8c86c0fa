/*
 * Shows one goods entry with its name, icon and buy button. A click buys the goods through
 * ShopManager; for goods obtained by ad, a successful ad must play first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIShopNormalItem : IUIWidget
{
    private enum TAG_LIST
    {
        goodsIcon,
        goodsName,
        Button_Buy,
    }

    public GoodsInfo goodsInfo;

    /// <summary>
    /// Runs from InitInfo, so each InitInfo call installs the tags and adds the click handler
    /// again.
    /// </summary>
    private void Init()
    {
        Install(typeof(TAG_LIST));
        AddButtonOnClick(TAG_LIST.Button_Buy.ToString(), () =>
            {
                // The handler reads the goodsInfo field at click time, so it uses whatever
                // InitInfo last set.
                if (goodsInfo != null)
                {
                    if (goodsInfo.isGetByAD())
                    {
                        MonoBehaviourSingleton<ADManager>.GetSingleton().ShowADByEnv(AD_ENV.free, isSuccess =>
                            {
                                // Only a successful ad leads to a purchase; a failed ad shows a
                                // dialog instead.
                                if (isSuccess)
                                {
                                    BaseObserver.GetSingleton<ShopManager>().BuyGoods(goodsInfo);
                                }
                                else
                                {
                                    GameUIUtil.showDialog("LB_AD_PLAY_FAILD", "LB_YES");
                                }
                            });
                    }
                    else
                    {
                        BaseObserver.GetSingleton<ShopManager>().BuyGoods(goodsInfo);
                    }
                }
            });
    }
    public void InitInfo(GoodsInfo info)
    {
        Init();
        goodsInfo = info;
      
        SetText(TAG_LIST.goodsName.ToString(), info.goodsName);
        Transform goodsIcon = GetChildComponent<Transform>(TAG_LIST.goodsIcon.ToString());
        GameUIUtil.setPrefebOnParent(goodsInfo.goodsIcon, goodsIcon, true);
        if (goodsInfo.isGetByAD())
        {
            SetText(TAG_LIST.Button_Buy.ToString(), string.Empty);
            GameUIUtil.setPrefebOnParent("UI/Shop/GoodsPriceIconAD",GetChildComponent<Transform>(TAG_LIST.Button_Buy.ToString()),false);
        }
        else
        {
            SetText(TAG_LIST.Button_Buy.ToString(), goodsInfo.GetPriceStr());
        }
    }
}
