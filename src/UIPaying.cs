using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pay list of one shop type (UI/Shop/UI_Paying): one goods row per good of that shop, each bought through
/// ShopManager.BuyGoods; Close plays the close trigger it was opened with, then closes.
/// </summary>
public class UIPaying : IUIWidget
{
    public enum CLOSEANIM_PARAM
    {
        closeLeft,
        closeRight
    }

    private enum TAG_LIST
    {
        Button_Close,
        Bg,
        ShopItemNormal,
    }

    private Transform bgTransform;
    private Transform itemTemp;
    private CLOSEANIM_PARAM closeAnim;
    private List<GameObject> items = new List<GameObject>();

    void Awake()
    {
        Install(typeof(TAG_LIST));
        bgTransform = Child[TAG_LIST.Bg.ToString()].transform;
        itemTemp = GetChildComponent<Transform>(TAG_LIST.ShopItemNormal.ToString());
        Show(itemTemp.gameObject, false);
        Anim = GetComponent<Animator>();
        AddButtonOnClick(TAG_LIST.Button_Close.ToString(), Close);
    }

    /// <summary>
    /// A second call, for a pay list opened from this one (too few notes), replaces the rows and
    /// the close trigger, as the widget is kept open under one key.
    /// </summary>
    public void InitShoppingList(int shopType, CLOSEANIM_PARAM closeAnim)
    {
        this.closeAnim = closeAnim;
        items.ForEach(item => Destroy(item));
        items.Clear();
        BaseObserver.GetSingleton<ShopManager>().getGoodsByShopType(shopType).ForEach(goods =>
        {
            if (!goods.isFree())
            {
                GameObject item = GameUIUtil.AddObjToParent(itemTemp.gameObject, bgTransform, false);
                item.GetComponent<UIShopNormalItem>().InitInfo(goods);
                items.Add(item);
            }
        });
    }

    private void Close()
    {
        Anim.SetTrigger(closeAnim.ToString());
        GetComponent<AnimateEvent>().onAnimateFinish = delegate { CloseSelf(); };
    }
}
