/*
 * Scroll-view item that, on each update, destroys its current background and places a new instance
 * of the menuItemBg prefab of the level at that index in UISelectScene's Levels list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemLevelBg : IUIWidget, Mosframe.IDynamicScrollViewItem {
    public GameObject BgImage;
    private UISelectScene parent;

    public void onUpdateItem(int index) {
        // The parent widget is looked up once and cached; while it is not found, updates leave the
        // item as it is.
        if (!parent) { parent = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UISelectScene>(); }
        if (parent) {
            LevelInfo levelInfo = parent.Levels[index];
            //remove old bg
            if (BgImage) { Destroy(BgImage.gameObject); }
            //show new background
            BgImage = GameUIUtil.setPrefebOnParent(levelInfo.menuItemBg, this.transform, false);
        }
    }
}
