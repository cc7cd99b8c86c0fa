/*
 * Base for shop panels that UIShop tags with a shop type and then initializes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class UIShopBase : IUIWidget
{
    public int ShopType;
    public abstract void InitInfo(ShopInfo info,bool isFullShow);
}
