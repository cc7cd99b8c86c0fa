/*
 * Shows one level in the selection carousel and switches its detail views on or off depending on
 * whether it is centred. Init builds the level's menu prefab under the button, adds the title
 * background, sets the difficulty toggles and lock icon, and treats the last level in the
 * manager's list as a coming-soon placeholder. UpdateItemInfo then shows or hides progress,
 * toggles, animations, particles and the level-item widget for the centred index. It runs from the
 * scroll view's vertical drag-end event, from UISelectScene, and once at the end of Init.
 * OnResizeItem shrinks the button and title as the scroll view reports the item moving away from
 * the centre. Changing difficulty saves it as the last played choice, refreshes the title progress
 * and rebuilds the level-item widget.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UISelectSceneItem : IUIScrollRectItem
{
    private enum TAG_LIST
    {
        LevelButton,
        Text_CommingSoon,
        TitleCommingSoonBg,
        image_Line,
        LevelItemNode,
        BgList,
        image_Lock,
        switchToggles,
        Toggle_Easy,
        Toggle_Hard,
    }

    LevelManager levelManager;
    Transform levelButton;
    Text comingSoonText;
    Image lineImage;
    Color grayColor;
    List<ParticleSystem> particleList;
    List<Animator> animList;
    float textoffX = 50;
    float textoffY = 25;

    LevelInfo levelInfo;
    Text progressText;
    Transform imgTrans;
    Transform textTrans;
    Vector3 titleVector3;
    float scaleFactor = 0;
    Transform levelItemNode;
    Transform itemBgList;
    int currIndex = 0;
    GameObject toggles;
    GameObject titleBg;
    Text titleText;
    UIScrollRectCenter uiScrollRectCenter;
    UISelectScene uiSelectScene;

    private void Awake()
    {
        Install(typeof(TAG_LIST));
        levelManager = MonoBehaviourSingleton<LevelManager>.GetSingleton();

        // imgTrans and levelButton are the same transform; the menu prefab is parented to it, and
        // OnResizeItem scales it.
        imgTrans = levelButton = Child[TAG_LIST.LevelButton.ToString()].transform;
        comingSoonText = GetChildComponent<Text>(TAG_LIST.Text_CommingSoon.ToString());

        lineImage = GetChildComponent<Image>(TAG_LIST.image_Line.ToString());

        grayColor = StringUtil.PhaseColorString("#676767FF");
        
        toggles = Child[TAG_LIST.switchToggles.ToString()];

        // Both parents must already exist when the item is instantiated, because the scroll view
        // reference is used right away to subscribe.
        uiSelectScene = GetComponentInParent<UISelectScene>();
		uiScrollRectCenter = GetComponentInParent<UIScrollRectCenter> ();
		// Lets a settled vertical drag refresh this item with the new centre index; OnDestroy
		// removes the handler.
		uiScrollRectCenter.OnVerticalDragEnd += UpdateItemInfo;
    }

    /// <summary>
    /// Deactivates the object, waits one frame through yield return 0, then reactivates it,
    /// checking each time that it still exists. This only takes effect when started as a coroutine.
    /// </summary>
    IEnumerator InitActiveObj(GameObject gameObject)
    {
        if (gameObject)
        {
            gameObject.SetActive(false);
        }
        yield return 0;
        if (gameObject)
        {
            gameObject.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        if (uiScrollRectCenter)
        {
            uiScrollRectCenter.OnVerticalDragEnd -= UpdateItemInfo;
        }
        // The level-item widget is loaded into levelItemNode through UISystem rather than created
        // as this item's own child, so it is closed here explicitly.
        if (levelItemUI)
        {
            levelItemUI.CloseSelf();
        }
    }

    void InitMenuPrefab(LevelInfo levelInfo, int index)
    {
        GameObject dPrefab = GameUIUtil.setPrefebOnParent(levelInfo.menuPrefab, levelButton, false);
        // Moved to first sibling so that the button's other children are drawn over it.
        dPrefab.transform.SetAsFirstSibling();
        // Animators are gathered from the whole item, but particles only from the menu prefab;
        // ShowHideLevelMask toggles both sets.
        this.animList = GameUtil.GetComponentsInChildren<Animator>(this.transform);
        this.particleList = GameUtil.GetComponentsInChildren<ParticleSystem>(dPrefab.transform);
        this.levelItemNode = GameUIUtil.GetChild(dPrefab.transform, TAG_LIST.LevelItemNode.ToString());
        this.itemBgList = GameUIUtil.GetChild(dPrefab.transform, TAG_LIST.BgList.ToString());
        // The widget exists only when the prefab has a LevelItemNode child and the level has
        // items; otherwise levelItemUI stays null.
        if (levelItemNode && levelInfo.LevelItems.Count > 0)
        {
            levelItemUI = MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<ShowLevelItem>("UI/LevelItemGroup", levelItemNode, true, levelInfo.sceneName, true);
            if (levelItemUI)
            {
                levelItemUI.transform.position = this.itemBgList.position;
                levelItemUI.SetInfo(levelInfo, levelInfo.GetLevelItemUnlockInfo());
                // Gives each item's widget its own camera position: for example, index 2 gives
                // (2001, 2001, 2001).
                levelItemUI.UpdateCameraPos(Vector3.one * (1000 * index + 1));
            }
        }
    }

    void InitTitleBg(LevelInfo levelInfo)
    {

        titleBg = GameUIUtil.setPrefebOnParent(levelInfo.titleBg, this.transform, false);
        if(titleBg != null)
        {
        // Depends on child order: the first Text under the title background is the title, and the
        // second is the progress.
        this.titleText = titleBg.transform.GetComponentsInChildren<Text>()[0];
        this.progressText = titleBg.transform.GetComponentsInChildren<Text>()[1];
        UpdateTitleText(levelInfo, (int)levelInfo.curDifficulty);
        textTrans = titleBg.transform;
        // This resting position, shifted by −20 on z, is where OnResizeItem's title interpolation
        // starts.
        titleVector3 = textTrans.localPosition + Vector3.forward * -20;
        }
    }

    /// <summary>
    /// Reads progress for the given difficulty rather than levelInfo.curDifficulty. With no user
    /// record the value is 0, so the text reads "0%". A record of 75 reads "75%".
    /// </summary>
    void UpdateTitleText(LevelInfo levelInfo, int difficulty)
    {
        SetText(titleText, levelInfo.title);
        GameUIUtil.autoFitTextBg(titleText, titleBg.transform as RectTransform, textoffX, textoffY);
        var userLevel = BaseObserver.GetSingleton<GameUser>().UserInfo.GetLevel(levelInfo.TypeId, difficulty);
        int process = 0;
        if(userLevel != null)
        {
            process = userLevel.process;
        }
        SetText(this.progressText, string.Format("{0}%", process));
    }

    /// <summary>
    /// Must be called once after instantiation; everything built here depends on levelInfo and
    /// index.
    /// </summary>
    public void Init(LevelInfo levelInfo, int index, System.Action<int, LevelInfo> onLevelClick)
    {
        this.levelInfo = levelInfo;
        this.currIndex = index;
        InitMenuPrefab(levelInfo, index);
        InitTitleBg(levelInfo);
        // The delegate captures this item's index and level, so UISelectScene can tell which item
        // was clicked.
        AddButtonOnClick (TAG_LIST.LevelButton.ToString(), delegate() {
            onLevelClick(index, levelInfo);
        });

        switch (levelInfo.curDifficulty)
        {
            case LevelInfo.Difficulty.Easy:
                setToggleStatus(TAG_LIST.Toggle_Easy.ToString(), true);
                break;
            case LevelInfo.Difficulty.Hard:
                setToggleStatus(TAG_LIST.Toggle_Hard.ToString(), true);
                break;
        }
        RegisterClickEvent(TAG_LIST.Toggle_Easy.ToString(), SelectEasyLevel);
        RegisterClickEvent(TAG_LIST.Toggle_Hard.ToString(), SelectHardLevel);


        // The lock icon shows only for a locked level that is not the coming-soon entry.
        if(levelManager.IsLevelUnlock(levelInfo) == false && levelInfo != levelManager.Levels[levelManager.Levels.Count - 1])
        {
            this.Show(TAG_LIST.image_Lock.ToString(), true);
        }
        else
        {
           this.Show(TAG_LIST.image_Lock.ToString(), false);
        }


        // The last entry shows the coming-soon banner with its line, toggles and title hidden. It
        // reaches titleBg directly, so that level must have a title prefab.
        if (levelInfo == levelManager.Levels[levelManager.Levels.Count - 1])
        {
            this.Show(TAG_LIST.TitleCommingSoonBg.ToString(), true);
            SetText(this.comingSoonText, "LB_COMINGSOON");
            this.lineImage.enabled = false;
            this.toggles.SetActive(false);
            titleBg.SetActive(false);
        }
        else
        {
            
            this.Show(TAG_LIST.TitleCommingSoonBg.ToString(), false);

        }
        // Sets the first visible state against the scene's starting centre, before any drag has
        // happened.
        UpdateItemInfo(uiSelectScene.InitCenterIndex);

    }

    /// <summary>
    /// Switches the level's difficulty, then shows progress for Hard and rebuilds the level-item
    /// view and lock state.
    /// </summary>
    private void SelectHardLevel(GameObject go, BaseEventData eventData)
    {
        levelInfo.ToggleDifficulty(LevelInfo.Difficulty.Hard);
        UpdateTitleText(levelInfo, (int)LevelInfo.Difficulty.Hard);
        UpdateLevelItem();
    }

    private void SelectEasyLevel(GameObject go, BaseEventData eventData)
    {
        levelInfo.ToggleDifficulty(LevelInfo.Difficulty.Easy);
        UpdateTitleText(levelInfo, (int)LevelInfo.Difficulty.Easy);
        UpdateLevelItem();
    }

    /// <summary>
    /// Saves the level and its new difficulty as the last one played. The level-item widget is
    /// closed and loaded again so that it reflects the changed difficulty.
    /// </summary>
    private void UpdateLevelItem()
    {
        BaseObserver.GetSingleton<GameUser>().SetLastPlayLevel(levelInfo.TypeId, (int)levelInfo.curDifficulty);
        if (levelItemNode && levelInfo.LevelItems.Count > 0)
        {
            levelItemUI.CloseSelf();
            levelItemUI = MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<ShowLevelItem>("UI/LevelItemGroup", levelItemNode, true, levelInfo.sceneName, true);
            if (levelItemUI)
            {
                levelItemUI.transform.position = this.itemBgList.position;
                levelItemUI.SetInfo(levelInfo, levelInfo.GetLevelItemUnlockInfo());
                levelItemUI.UpdateCameraPos(Vector3.one * (1000 * currIndex + 1));
            }
        }

        // The lock state is re-evaluated because the level's difficulty has just changed.
        if (levelManager.IsLevelUnlock(levelInfo) == false && levelInfo != levelManager.Levels[levelManager.Levels.Count - 1])
        {
            this.Show(TAG_LIST.image_Lock.ToString(), true);
        }
        else
        {
            this.Show(TAG_LIST.image_Lock.ToString(), false);
        }
    }

    /// <summary>
    /// Set when a resize actually changes the scale, and cleared on the next Update.
    /// </summary>
    bool isDirty = false;
    private void Update()
    {
        if (isDirty)
        {
            isDirty = false;
        }
    }
    ShowLevelItem levelItemUI;
    /// <summary>
    /// Turns animators on or off and moves particles between the MainUI and Invisible layers, so
    /// only the centred item animates and shows effects.
    /// </summary>
    void ShowHideLevelMask(bool isShow)
    {
        if (this.animList != null)
        {
            this.animList.ForEach((a) =>
            {
                a.enabled = isShow;
            });
        }
        if (this.particleList != null)
        {
            this.particleList.ForEach((p) =>
            {
                GameUIUtil.SetTransformsLayer(p.transform, isShow == true ? ResourceDef.Layer_ENUM.MainUI.ToString() : ResourceDef.Layer_ENUM.Invisible.ToString());
            });
        }
        if (levelItemUI)
        {
            levelItemUI.enabled = isShow;
        }
    }



    /// <summary>
    /// The item whose index equals the given centre index shows its details, and every other item
    /// hides them. The coming-soon entry keeps its banner but never enables its animations or
    /// toggles.
    /// </summary>
    public void UpdateItemInfo(int currCenterIndex)
    {
        if (currIndex == currCenterIndex)
        {
            if (levelInfo != levelManager.Levels[levelManager.Levels.Count - 1])
            {
                ShowHideLevelMask(true);
            }
            if(this.progressText != null)
            {
                this.progressText.enabled = true;
            }
            if (toggles)
            {
                toggles.SetActive(true);
            }
            if (levelInfo == levelManager.Levels[levelManager.Levels.Count - 1])
            {
                SetText(this.comingSoonText, "LB_COMINGSOON");
                this.Show(TAG_LIST.TitleCommingSoonBg.ToString(), true);
                this.toggles.SetActive(false);
            }
            else
            {
                lineImage.enabled = true;
            }
        }
        else
        {
            ShowHideLevelMask(false);
            if (this.progressText != null)
            {
                this.progressText.enabled = false;
            }
            if (toggles)
            {
                toggles.SetActive(false);
            }
            this.Show(TAG_LIST.TitleCommingSoonBg.ToString(), false);
            SetText(this.comingSoonText, string.Empty);
            this.lineImage.enabled = false;
        }

    		
    }

    /// <summary>
    /// Skips work when the factor is unchanged. The button scales as one minus the factor: at 0.5
    /// it is half size, and at 1 or more it is zero because Vector3.Lerp clamps. The title shrinks
    /// at half that rate and reaches position (0, 0, −20) once the factor reaches 0.625, since
    /// 0.625 × 1.6 = 1.
    /// </summary>
    public override void OnResizeItem(UIScrollRectCenter scrollView, float scaleFactor)
    {
        if (this.scaleFactor != scaleFactor)
        {
            this.scaleFactor = scaleFactor;
            if (imgTrans)
            {
                imgTrans.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, scaleFactor);
            }
            if (textTrans)
            {
                textTrans.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, scaleFactor * 0.5f);
                textTrans.localPosition = Vector3.Lerp(titleVector3, Vector3.zero + Vector3.forward * -20, scaleFactor * 1.6f);
            }
            isDirty = true;
        }
    }

    /// <summary>
    /// Takes no action when centred; this item's centred display is driven through UpdateItemInfo
    /// instead.
    /// </summary>
    public override void OnMoveToCenter(UIScrollRectCenter scrollView)
    {
    }
}
