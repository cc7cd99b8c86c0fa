/*
 * Runs the main screen. Awake binds the tagged children, loads the top and bottom bars
 * asynchronously, adds a light for the UI model layer, and opens the level-select page. The bottom
 * bar's three buttons lead to OpenSelectLevel, OpenShop and OpenSetting, and all three go through
 * OpenPage. OpenPage loads a page under CenterGroup, chooses slide directions by comparing the
 * button index with lastBtnIndex, and closes the previous page once its close animation ends.
 * curPage, lastBtnIndex and uiSelectScene are shared by these calls and by Update, which restarts
 * the music of the centred level every intervalTime seconds using the uiSelectScene set in the
 * select page's load callback.
 */
using Mosframe;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class UIMain : IUIWidget
{
    /// <summary>
    /// 布局里面的layer
    /// </summary>
    enum TAG_LIST
    {
        /// <summary>
        /// Members are used by their ToString names as child object keys for GetChildComponent,
        /// SetText and RegisterClickEvent, so a member's name has to match the object name in the
        /// layout.
        /// </summary>
        BgList,
        /// <summary>
        /// The three button members are registered only inside the UI_MainBottom load callback,
        /// after Install runs a second time.
        /// </summary>
        HomeBtn,
        ShopBtn,
        SettingBtn,
        CenterGroup,
        DebugTxt,
    }

    enum AnimParam
    {
        /// <summary>
        /// Member names are passed as Animator trigger names.
        /// </summary>
        openLeft,//打开动画   从左边到右边  参数起始动画为left
        openRight,//从右边到左边  但是参数起始动画为right
        closeLeft,//关闭动画   从左边到右边  参数起始动画为left
        closeRight,//从右边到左边  但是参数起始动画为right

    }

    DynamicScrollView bgListView;
    ScrollRectMoveFollow bgListControl;
    IUIWidget curPage;
    public bool isInit = false;
    /// <summary>
    /// Starts at 0, so the first OpenSelectLevel call (index 1) takes the 1 &gt; 0 branch in
    /// OpenPage and fires openRight with no previous page to close.
    /// </summary>
    int lastBtnIndex = 0;//上一个按钮的点击index
    public List<LevelInfo> Levels = new List<LevelInfo>();
    UISelectScene uiSelectScene;
    public float intervalTime = 10f;//是的进行切歌的时间间隔
    /// <summary>
    /// Counts up in Update and returns to 0 each time it reaches intervalTime, so with the default
    /// of 10 the music restarts about every 10 seconds.
    /// </summary>
    public float Timer = 0f;         //计时器
    GameObject lightUI;

    /// <summary>
    /// 不是弹窗类型UI
    /// </summary>
    /// <returns></returns>
    public override bool IsDialogPanel()
    {
        return false;
    }

    void Awake()
    {
        // Must run before the GetChildComponent and SetText calls below, which look children up by
        // tag name.
        Install(typeof(TAG_LIST));
		// The same list is indexed in Update with uiSelectScene.InitCenterIndex.
		Levels = MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels;
        bgListControl = GetChildComponent<ScrollRectMoveFollow>(TAG_LIST.BgList.ToString());
        // Both components are taken from the same BgList object: one follows another scroll view,
        // the other sets the item count.
        bgListView = GetChildComponent<DynamicScrollView>(TAG_LIST.BgList.ToString());

        string debugTxt = "系统语言:" + Application.systemLanguage + "\n" + "游戏语言:" + MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang;
        SetText(TAG_LIST.DebugTxt.ToString(), debugTxt);

		// 加载UI_MainTop面板
        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<IUIWidget>("UI/UI_MainTop", string.Empty, (widget) =>
        {
            widget.transform.SetParent(this.transform);
        }, false);

		// 加载UI_MainBottom面板
        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<IUIWidget>("UI/UI_MainBottom", string.Empty, (widget) =>
        {
            widget.transform.SetParent(this.transform);
            // Install runs again only after the bottom panel is parented here, and the click
            // registrations come after it.
            Install(typeof(TAG_LIST));
            RegisterClickEvent(TAG_LIST.HomeBtn.ToString(), OpenSelectLevel);//打开UI_SelectScene
            RegisterClickEvent(TAG_LIST.ShopBtn.ToString(), OpenShop);		 //打开ui_shop
            RegisterClickEvent(TAG_LIST.SettingBtn.ToString(), OpenSetting); //打开UI_Setting
        }, false);


        //增加一个全局布光容器，让主界面照亮任意角色，是将主界面层朝向作为主灯光照亮的
        lightUI = GameUIUtil.setPrefebOnParent("UI/UILight", MonoBehaviourSingleton<UISystem>.GetSingleton().transform, true);
        var light = GameUtil.GetComponentInChildren<Light>(lightUI.transform);
        // Shifting 1 by the layer index gives a single-bit mask, so this light lights only objects
        // on the UIModel layer (layer 8 would give 256).
        light.cullingMask = 1 << LayerMask.NameToLayer(ResourceDef.Layer_ENUM.UIModel.ToString());

		// 主界面都是先展示UI_SelectScene再加载其他界面
        //主界面进来，就选择界面选择界面，当然选择界面不应该是独立角色要集成ui选择角色
        //选择主场景 总会有切歌的瞬间
        OpenSelectLevel();
    }

    // 当对象销毁时销毁lightUI
    void OnDestroy()
    {
        // lightUI is parented under the UISystem transform, not under this object, so it is not
        // destroyed with this screen unless this call removes it.
        Object.Destroy(lightUI);
    }

    /// <summary>
    /// 计时器    是的背景音乐自动切换  到下一关
    /// </summary>
    void Update()
    {
        Timer += Time.deltaTime;
        if (Timer >= intervalTime)
        {
            // Stops and replays the current centre level's music, then resets Timer; any time past
            // intervalTime is dropped.
            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().StopMusic(true);
            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().PlayMusic(Levels[uiSelectScene.InitCenterIndex].musicId, true, 0, true);
            Timer = 0f;
        }
    }

    // 关闭当前界面并加载指定面板
    public void OpenPage<T>(int curIndex, string pathName, IUIWidget.CBLoadWidgetDone<T> loadDoneCB = null) where T : IUIWidget
    {
        // Returns early when the shown page is already of type T, so pressing the same button
        // twice does not reload it.
        if (curPage && curPage is T)
            return;
        // Captured before the async load because the callback later replaces curPage with the new
        // page.
        var lastPage = curPage;
        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidgetAsync<T>(pathName, string.Empty, (ui) =>
        {
            if (ui.Anim)
            {
                // Example: going from Shop (2) to Setting (3), 3 > 2, so the new page opens from
                // the right and the old one closes left; going from Setting (3) to SelectScene (1)
                // uses openLeft and closeRight. Equal indices fire no trigger, and a new page
                // without Anim leaves lastPage open here.
                if (curIndex > lastBtnIndex)
                {
                    ui.Anim.SetTrigger(AnimParam.openRight.ToString());

					if (lastPage)
					{
						lastPage.Anim.SetTrigger(AnimParam.closeLeft.ToString());
						// The old page closes only when its AnimateEvent reports that the close
						// animation has finished; this assignment replaces any earlier handler.
						lastPage.GetComponent<AnimateEvent>().onAnimateFinish = () =>
						{
							lastPage.CloseSelf();
						};
					}
                }
                else if (curIndex < lastBtnIndex)
                {
                    ui.Anim.SetTrigger(AnimParam.openLeft.ToString());
                    if (lastPage)
                    {
                        lastPage.Anim.SetTrigger(AnimParam.closeRight.ToString());
						lastPage.GetComponent<AnimateEvent>().onAnimateFinish = () =>
						{
							lastPage.CloseSelf();
						};
                    }
                }
            }
            // Updated only after the comparison above, so the next call compares against this
            // page's index.
            lastBtnIndex = curIndex;

            ui.transform.SetParent(GetChildComponent<Transform>(TAG_LIST.CenterGroup.ToString()));
            // loadDoneCB runs before curPage is reassigned, so while it runs curPage still refers
            // to the previous page.
            if (loadDoneCB != null)
            {
                loadDoneCB(ui);
            }
            curPage = ui;
        }, false);
    }

    /// <summary>
    /// 打开主菜单界面
    /// </summary>
    /// <param name="go"></param>
    /// <param name="eventData"></param>
    public void OpenSelectLevel(GameObject go = null, BaseEventData eventData = null)
    {
        // 加载主菜单UI_SelectScene界面
        OpenPage<UISelectScene>(1, "UI/UI_SelectScene", (ui) =>
        {
            // Stored for Update, which reads its InitCenterIndex to choose the music.
            uiSelectScene = ui;
            if (bgListView)
            {
				// 设置bgListView页面个数为关卡个数
                bgListView.totalItemCount = MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels.Count;
            }
            if (bgListControl && ui.uiScrollRectCenter)
            {
                // Points the background list at the select page's centre scroll view so the
                // background moves with it.
                bgListControl.TargetView = ui.uiScrollRectCenter.GetComponent<ScrollRect>();
            }

            //进入选择关卡界面算手动切换背景 0 代表立即切换
            if (!isInit)
            {
                MonoBehaviourSingleton<UISoundHandler>.GetSingleton().PlayMusic(ui.Levels[ui.InitCenterIndex].musicId, false, 0, true);
                isInit = true;
            }

            if (MonoBehaviourSingleton<GuideManager>.GetSingleton().IsStartGuide(GuideManager.GUIDE_FIRST_HINT))
            {
                // Shows the tutorial video only while the first-hint guide is active.
                MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UITutorialFirstEnter>("UI/UI_TutorialVideo", string.Empty, false);
            }
        });
    }

    /// <summary>
    /// 打开商店界面
    /// </summary>
    public void OpenShop(GameObject go = null, BaseEventData eventData = null)
    {
        // 加载商店UI_Shop界面
        OpenPage<UIShop>(2, "UI/UI_Shop");
    }

    /// <summary>
    /// 打开设置界面
    /// </summary>
    public void OpenSetting(GameObject go = null, BaseEventData eventData = null)
    {
        // 加载设置UI_Setting界面
        OpenPage<UISetting>(3, "UI/UI_Setting");
    }

    void Start()
    {

    }
}
