/*
 * Builds the level-selection carousel and reacts to choices made in it. Awake restores the last
 * played level and difficulty, then asks UIScrollRectCenter.Init to create one UISelectSceneItem
 * per level and centre the restored one. InitCenterIndex serves as both the starting centre and
 * the level whose music is playing. ReplayMusic compares it with each newly centred index to
 * switch music and save the choice. A click on the centred item starts or unlocks its level, while
 * a click on another item scrolls it to the centre.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISelectScene : IUIWidget
{
    private enum TAG_LIST
    {
        LevelList,
    }

	public UIScrollRectCenter uiScrollRectCenter;
    /// <summary>
    /// Index of the level whose music is playing; each item also reads it once in its Init to set
    /// its first visible state.
    /// </summary>
    public int InitCenterIndex;
    public List<LevelInfo> Levels = new List<LevelInfo>();
    public List<UISelectSceneItem> sceneItems = new List<UISelectSceneItem>();

	// Use this for initialization
	void Awake () {
        // Install must run before GetChildComponent, which looks up children by the TAG_LIST
        // names.
        Install(typeof(TAG_LIST));

        Levels = MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels;
      
        int lastPlayLevel = BaseObserver.GetSingleton<GameUser>().GetLastPlayLevel();
        // A stored level of 0 is treated as nothing saved, which leaves the first level centred.
        if (lastPlayLevel != 0)
        {
            LevelInfo levelInfo = MonoBehaviourSingleton<LevelManager>.GetSingleton().GetLevel(lastPlayLevel);
            if (levelInfo != null)
            {
                // Restores the saved difficulty onto the shared LevelInfo before the items are
                // created, so that their toggles and titles start from it.
                levelInfo.curDifficulty = (LevelInfo.Difficulty)BaseObserver.GetSingleton<GameUser>().GetLastPlayDifflculty();
                InitCenterIndex = Levels.FindIndex(c => c.TypeId == lastPlayLevel);
            }
        }
        
        this.Anim = base.GetComponent<Animator>();

		uiScrollRectCenter = GetChildComponent<UIScrollRectCenter> (TAG_LIST.LevelList.ToString ());
		uiScrollRectCenter.OnVerticalDragEnd += OnVerticalDragEnd;
		// InitLevelList runs inside Init before child positions are read, so the items exist when
		// the list is laid out.
		uiScrollRectCenter.Init (InitCenterIndex, InitLevelList);
    }

    /// <summary>
    /// Any settled drag resets the UIMain timer, but the music only changes if the centred level
    /// changed.
    /// </summary>
    public void OnVerticalDragEnd(int curCenterChildIndex)
    {
        if (GetComponentInParent<UIMain>())
        {
            GetComponentInParent<UIMain>().Timer = 0;
        }
        ReplayMusic(curCenterChildIndex);
    }

    /// <summary>
    /// Nothing happens when the index matches InitCenterIndex. Otherwise the music is restarted for
    /// the new level, and that level is saved with its current difficulty as the last one played.
    /// </summary>
    private void ReplayMusic(int curCenterChildIndex)
    {
        if (InitCenterIndex != curCenterChildIndex)
        {
            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().StopMusic(true);
            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().PlayMusic(Levels[curCenterChildIndex].musicId, true, 0f, true);
            InitCenterIndex = curCenterChildIndex;
            var level = MonoBehaviourSingleton<LevelManager>.GetSingleton().GetLevel(Levels[curCenterChildIndex].TypeId);
            BaseObserver.GetSingleton<GameUser>().SetLastPlayLevel(level.TypeId, (int)level.curDifficulty);
        }

    }

    /// <summary>
    /// Items are parented to the scroll content in Levels order, so child index i always matches
    /// Levels[i].
    /// </summary>
    void InitLevelList () {
        UISelectSceneItem prefab = GameUIUtil.getPrefeb<UISelectSceneItem>("UI/UI_SceneItem");
        for (int i = 0; i < Levels.Count; i++)
        {
            if (this.uiScrollRectCenter != null)
            {
                UISelectSceneItem inst = UISelectSceneItem.Instantiate<UISelectSceneItem>(prefab, this.uiScrollRectCenter._content);
                // Resets the position and scale that instantiation under the content might
                // otherwise carry over.
                inst.transform.localPosition = Vector3.zero;
                inst.transform.localScale = Vector3.one;
                sceneItems.Add(inst);
                // Each item's Awake has already run during Instantiate, so the item has found this
                // scene and the scroll view before Init uses them.
                inst.Init(Levels[i], i, this.OnLevelClick);
            }
        }
    }

    void OnLevelClick(int index, LevelInfo levelInfo)
    {
        if (GetComponentInParent<UIMain>())
        {
            GetComponentInParent<UIMain>().Timer = 0;
        }
        // Only a click on the already centred item acts on the level; a click elsewhere just
        // brings that item to the centre.
        if (index == this.uiScrollRectCenter._curCenterChildIndex)
        {
            // The last entry in the manager's list is the coming-soon slot and ignores clicks.
            if(index != MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels.Count - 1)
            {
                if (MonoBehaviourSingleton<LevelManager>.GetSingleton().IsLevelUnlock(levelInfo))
                {
                    // An unlocked level starts only if vitality remains; otherwise a pay-list
                    // event for vitality is sent.
                    if (BaseObserver.GetSingleton<GameUser>().IsVitalityEmpty())
                    {
                        OpenPayListArg arg = new OpenPayListArg(PayType.VITALITY);
                        arg.SendEvent(0);
                    }
                    else
                    {
                        MonoBehaviourSingleton<LevelManager>.GetSingleton().StartLevel(levelInfo);
                    }
                }
                else
                {
                    // A locked Hard level first requires Easy to be completed; a locked Easy level
                    // goes straight to the unlock dialog.
                    if (levelInfo.curDifficulty == LevelInfo.Difficulty.Hard)
                    {
                        if (!BaseObserver.GetSingleton<GameUser>().isLevelComplete(levelInfo.TypeId, (int)LevelInfo.Difficulty.Easy))
                        {
                            GameUIUtil.showDialog("LB_NEED_COMMPLETE_EASY_MODE", "LB_YES", null);
                        }
                        else
                        {
                            MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<UIUnlockLevel>("UI/UI_UnlockLevel", string.Empty, (ui) => {
                                ui.Init(levelInfo);
                            }, false);
                        }
                    }
                    else
                    {
                        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<UIUnlockLevel>("UI/UI_UnlockLevel", string.Empty, (ui) => {
                            ui.Init(levelInfo);
                        }, false);
                    }
                }
            }

        }
        else
        {
            // Clicks during a move are dropped, because SetItemToCenter would start a second tween
            // from a position that is mid-move.
            if (!this.uiScrollRectCenter.isMoving)
            {
                // The index is set before the tween, since SetItemToCenter does not update it and
                // MoveFinish reads it.
                this.uiScrollRectCenter._curCenterChildIndex = index;
                this.uiScrollRectCenter.SetItemToCenter(index, ScrollDir.Vertical);
                // Needed here because the click path does not raise OnVerticalDragEnd, which items
                // otherwise use to refresh themselves.
                UpdateItems(index);

                ReplayMusic(index);
            }

        }
        
    }

    private void UpdateItems(int index)
    {
        if (sceneItems != null)
        {
            for (int i = 0; i < sceneItems.Count; i++)
            {
                sceneItems[i].UpdateItemInfo(index);
            }
        }
    }
}
