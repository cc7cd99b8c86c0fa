/*
 * Scroll-view item that labels its play button with the title of the level at the given index in
 * UISelectLevel's Levels list and wires that button to start the level.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemSelectLevel : IUIWidget, Mosframe.IDynamicScrollViewItem {

    //UI
    public Button PlayBtn;

    private UISelectLevel parent;
    public void onUpdateItem(int index) {
        if (!parent) { parent = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UISelectLevel>(); }
        if (parent) {

            LevelInfo info = parent.Levels[index];

            SetText(PlayBtn, info.title);

            // The earlier listener is removed first because an item is reused for other indexes
            // and must not keep the handler of a previous level.
            RemoveButtonOnClick(PlayBtn);
            AddButtonOnClick(PlayBtn, delegate () {
                // When no vitality is left, the vitality pay list opens and the level does not
                // start.
                if (BaseObserver.GetSingleton<GameUser>().IsVitalityEmpty()) {
                    new OpenPayListArg(PayType.VITALITY).SendEvent();
                    return;
                }
                MonoBehaviourSingleton<LevelManager>.GetSingleton().StartLevel(info);
            });

        }


    }


}
