/*
 * Start button panel. With vitality left, it starts the game and charges one vitality only when no
 * checkpoint is set; without vitality, it opens the vitality pay list.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameStart : IUIWidget {
    enum TAG_LIST {
        BtnStart
    }
    private void Awake() {
        this.Install(typeof(TAG_LIST));

        this.AddButtonOnClick(TAG_LIST.BtnStart.ToString(), delegate() {
            GameStart();
            CloseSelf();
        });
    }

    void GameStart() {
        if (!BaseObserver.GetSingleton<GameUser>().IsVitalityEmpty()) {
            GameManager.Instance.StartGame();
            // Checked after StartGame, so the charge depends on the checkpoint state that
            // StartGame leaves.
            if (GameManager.Instance.checkPoint == null) {
                BaseObserver.GetSingleton<GameUser>().UserInfo.CostVitality(1);
            }
        } else {
            new OpenPayListArg(PayType.VITALITY).SendEvent();
            CloseSelf();
        }
    }
}
