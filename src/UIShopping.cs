/*
 * A shopping popup. Awake caches the ShopManager's list, the Bg container and the Animator.
 * InitShoppingList then spawns a prefab under Bg for each list entry with the requested goods id
 * and wires the close button. Closing picks a left or right close animation by goods id and closes
 * the widget from the animation-finished callback.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
public class UIShopping : IUIWidget
{
    private enum TAG_LIST
    {
        Button_Close,
        Bg,
    }
    private enum CLOSEANIM_PARAM
    {
        closeLeft,
        closeRight
    }
    private Transform bgTransform;
    private List<ShopListInfo> shopListInfos = new List<ShopListInfo>();
    #region Unity Methods

    void Awake()
    {
        Install(typeof(TAG_LIST));

        shopListInfos = BaseObserver.GetSingleton<ShopManager>().ShopListInfos;

        bgTransform = Child[TAG_LIST.Bg.ToString()].transform;

        Anim = GetComponent<Animator>();
    }

    /// <summary>
    /// 初始化购买列表并显示
    /// </summary>
    /// <param name="goodsId"></param>
    public void InitShoppingList(int goodsId)
    {
        // Each matching entry adds one child, so two entries sharing a goodsId produce two items,
        // and a second call adds another set.
        for (int i = 0; i < shopListInfos.Count; i++)
        {
            if (shopListInfos[i].goodsId == goodsId)
            {
                GameObject pk = Instantiate(GameUIUtil.getPrefeb<GameObject>(shopListInfos[i].prefPath), bgTransform);
                // Resetting local position and scale places the item at Bg's origin, whatever
                // transform the prefab was saved with.
                pk.transform.localPosition = Vector3.zero;
                pk.transform.localScale = Vector3.one;

                UIShoppingItem item = pk.GetComponent<UIShoppingItem>();
                // A prefab without UIShoppingItem is still instantiated, but it is left
                // uninitialized.
                if (item)
                {
                    item.Init(shopListInfos[i]);
                }
            }
        }
        AddButtonOnClick(TAG_LIST.Button_Close.ToString(), () =>
        {      
            // The lambda captures goodsId, so closing uses the same id the list was built for.
            Close(goodsId);
        });
    }

    #endregion

    #region private

    private void Close(int goodsId)
    {
        // An id matching neither case sets no trigger.
        switch (goodsId)
        {
            case ResourceDef.VATILITY_ID:
                Anim.SetTrigger(CLOSEANIM_PARAM.closeLeft.ToString());
                break;
            case ResourceDef.NOTE_ID:
                Anim.SetTrigger(CLOSEANIM_PARAM.closeRight.ToString());
                break;
        }

        if (GetComponent<AnimateEvent>())
        {
            // The callback is assigned after the trigger and replaces any earlier one. If the
            // widget has no AnimateEvent, CloseSelf is not called here.
            GetComponent<AnimateEvent>().onAnimateFinish = new AnimateEvent.VoidDelegate(delegate ()
            {
                CloseSelf();
            });
        }
    }
    #endregion
}
