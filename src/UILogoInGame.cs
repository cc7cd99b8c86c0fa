/*
 * Logo overlay that hides the in-game HUD while it is shown, then waits logoStayTime seconds after
 * its animation finish event before closing itself and showing the HUD again.
 */
using UnityEngine;

public partial class UILogoInGame : IUIWidget {
    private UIGameMain gameMain;

    public float logoStayTime = 10;
    void Awake() {
        this.Install(typeof(TAG_LIST));

        gameMain = MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UIGameMain>();
        if (gameMain) { gameMain.SetVisible(false); }

        AnimateEvent animEvent = this.GetComponent<AnimateEvent>();
        if (animEvent) {
            animEvent.onAnimateFinish = delegate {
                // Invoke calls the method by name, so the delayed call reaches the overriding
                // CloseSelf that restores the HUD.
                Invoke("CloseSelf", logoStayTime);
            };
        }
    }

    public override void CloseSelf() {
        if (gameMain) { gameMain.SetVisible(true); }
        base.CloseSelf();
    }
}
