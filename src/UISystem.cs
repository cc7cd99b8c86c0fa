/*
 * Acts as the single UI root. On wake it sets up a camera-space canvas scaled from a 1080x1920
 * reference, and it spawns separate GUI and dialog cameras plus a dialog canvas that are kept
 * across scene loads. It then keeps the registry of loaded widgets. LoadWidget instantiates a
 * prefab, registers it by key in WidgetList, and notifies both the previous last entry and the new
 * one. UnloadWidget and UnloadAllWidget remove entries, drop their observer events and destroy
 * their objects. The order of WidgetList matters, because its last entry is treated as the top
 * widget; async loads and the yes/no boxes both end in LoadWidget once the prefab pool has the
 * prefab.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(EventSystem))]
[RequireComponent(typeof(GraphicRaycaster))]
[RequireComponent(typeof(CanvasScaler))]
[RequireComponent(typeof(Canvas))]
[RequireComponent(typeof(HUDFPS))]
[RequireComponent(typeof(StandaloneInputModule))]
[RequireComponent(typeof(LogConsole))]
public class UISystem : MonoBehaviourSingleton<UISystem>
{
    /// <summary>
    /// Set to true as soon as Awake runs; nothing in this class sets it back to false.
    /// </summary>
    public static bool isInit = false;

    /// <summary>
    /// 3D for GUI相機
    /// </summary>
    public new Camera camera;

    /// <summary>
    /// 畫窗口
    /// </summary>
    public DialogCanvas dialogCanvas;

    /// <summary>
    /// RTcanvas
    /// </summary>
    public RenderTextureCanvas rtCanvas;

    /// <summary>
    /// 各種 Widget 的記錄清單( 避免多次讀取 )
    /// </summary>
    public List<UISystemData> WidgetList = new List<UISystemData>();

    /// <summary>
    /// Console
    /// </summary>
    private LogConsole logConsole;

    /// <summary>
    /// 是否正在Loading
    /// </summary>
    public bool IsLoading = false;

    //裝置驅動智慧畫面參數
    public const float SCREEN_W = 1080;
    /// <summary>
    /// Reference resolution handed to the CanvasScaler in Awake; portrait, width smaller than
    /// height.
    /// </summary>
    public const float SCREEN_H = 1920;

    /// <summary>
    /// 主畫面tab的寬高
    /// </summary>
    public const float MAIN_SCREEN_TAB_W = 1440;
    public const float MAIN_SCREEN_TAB_H = 1920;

    /// <summary>
    /// Pairs a lookup key with a loaded widget. The key is the LoadWidget key, or the prefab path
    /// when no key was given, and it also becomes the instantiated object's name.
    /// </summary>
    public class UISystemData
    {
        public string Name;
        public IUIWidget Widget;

        public UISystemData(string name, IUIWidget widget)
        {
            Name = name;
            Widget = widget;
        }
    }

    /// <summary>
    /// 初始化uilayer
    /// </summary>
    private void Awake()
    {
        isInit = true;
        // Puts the UI root on the MainUI layer; LoadWidget compares each new object's layer
        // against the same layer when deciding on the width-specific inset.
        gameObject.layer = LayerMask.NameToLayer("MainUI");

        // Must run before anything reads camera or dialogCanvas; GetGuiRaycastObjects and
        // LoadWidget both dereference dialogCanvas.
        SetCamera();

        //裝置驅動智慧畫面
        CanvasScaler canvasScaler = GetComponent<CanvasScaler>();
        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvasScaler.referenceResolution = new Vector2(UISystem.SCREEN_W, UISystem.SCREEN_H);
        // Expand scales the canvas so the whole reference area fits and grows it along the longer
        // axis. On a 1080x2400 screen the scale is min(1, 1.25) = 1, so the canvas becomes
        // 1080x2400 units.
        canvasScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

        //2020/12/22 預設為1會被場景元件蓋到
        Canvas canvas = GetComponent<Canvas>();
        if (canvas != null)
        {
            canvas.sortingOrder = 1;
        }

        transform.localPosition = Vector3.zero;

        // Cached for UpdateConsole; the RequireComponent attribute guarantees the component
        // exists.
        logConsole = GetComponent<LogConsole>();
    }

    public void UpdateConsole()
    {
        // Flips the flag, so successive calls alternate between shown and hidden.
        logConsole.show = !logConsole.show;
    }

    /// <summary>
    /// 退出遊戲
    /// </summary>
    private void Update()
    {
        // Escape or Home opens a confirmation dialog through GameUIUtil; only the yes callback
        // quits the application, and the no button has no callback.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            GameUIUtil.showDialog("LB_EXIT_GAME", "LB_YES", () => {

                Application.Quit();
            }, "LB_NO", null);
        }
    }

    /// <summary>
    /// 設定Camera
    /// </summary>
    public void SetCamera()
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas != null)
        {
            // Camera-space rendering needs a worldCamera, which comes from the instantiated
            // GUICamera prefab.
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            GameObject coView = GameObject.Instantiate(GameUIUtil.getPrefeb("UI/GUICamera"));
            camera = coView.GetComponent<Camera>();

            // Kept across scene loads, so these objects are created once per Awake rather than
            // once per scene.
            GameObject.DontDestroyOnLoad(coView);

            canvas.worldCamera = camera;

            //dialog設置
            GameObject dialogCamera = GameObject.Instantiate(GameUIUtil.getPrefeb("UI/DialogCamera"));
            // Dialogs get their own canvas and camera, separate from the main canvas; LoadWidget
            // hands dialog-panel widgets to this canvas.
            dialogCanvas = GameObject.Instantiate(GameUIUtil.getPrefeb("UI/DialogCanvas")).GetComponent<DialogCanvas>();
            dialogCanvas.canvas.worldCamera = dialogCamera.GetComponent<Camera>();
            GameObject.DontDestroyOnLoad(dialogCamera);
            GameObject.DontDestroyOnLoad(dialogCanvas.gameObject);
        }
    }

    /// <summary>
    /// 是否有種類為IUIBox的遊戲物件
    /// </summary>
    /// <returns></returns>
    public bool hasDialogShow()
    {
        // Scans every registered widget. A hidden IUIBox does not count, so the result is true
        // only when at least one box is currently visible.
        foreach (var itr in WidgetList)
        {

            if (itr.Widget is IUIBox && itr.Widget.GetVisible())
            {
                return true;
            }
        }

        return false;
    }

    public bool hasWidgetByClass<T>() where T : IUIWidget
    {
        // Builds the full filtered list only to count it.
        return getWidgetsByClass<T>().Count > 0;
    }

    /// <summary>
    /// 取出raycast的物件
    /// </summary>
    /// <returns>The raycast result.</returns>
    public List<RaycastResult> GetGuiRaycastObjects()
    {
        // Hits from the main canvas come first, followed by hits from the dialog canvas.
        List<RaycastResult> tempLst = new List<RaycastResult>();
        tempLst.AddRange(GameUIUtil.GetGuiRaycastObjects(transform));
        tempLst.AddRange(GameUIUtil.GetGuiRaycastObjects(dialogCanvas.transform));

        return tempLst;
    }

    public bool CheckGuiRaycastObjects()
    {
        return GetGuiRaycastObjects().Count > 0;
    }

    /// <summary>
    /// 取指定類型的widget
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public List<T> getWidgetsByClass<T>() where T : IUIWidget
    {
        // Null widgets are skipped, and the result keeps WidgetList order, oldest registration
        // first.
        List<UISystemData> tempList = WidgetList.FindAll(
                 (a) =>
                 {
                     return a.Widget != null && a.Widget is T;
                 }
             );


        List<T> outPutList = new List<T>();
        foreach (var itr in tempList)
        {
            outPutList.Add(itr.Widget as T);
        }

        return outPutList;
    }

    /// <summary>
    /// 取指定類型的widget
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T getWidgetByClass<T>() where T : IUIWidget
    {
        // Returns the earliest registered match, or null when none is registered.
        List<T> T_List = getWidgetsByClass<T>();

        if (T_List != null && T_List.Count > 0)
        {
            return T_List[0];
        }

        return default;
    }

    /// <summary>
    /// 重刷所有文字(LocalizationHiall)
    /// </summary>
    public void ReloadAllText()
    {
        foreach (var itr in WidgetList)
        {
            if (itr.Widget != null)
            {
                itr.Widget.ReloadAllText();
            }
        }
    }

    /// <summary>
    /// 用key取widget
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <returns></returns>
    public T getWidgetByKey<T>(string key) where T : IUIWidget
    {
        // Matches the exact key. If that entry holds a widget of another type, the as-cast yields
        // null, just as it does when nothing is registered under the key.
        UISystemData temp = WidgetList.Find(
            (a) => { return a.Name == key; }
        );

        if (temp != null)
        {
            return temp.Widget as T;
        }
        return default;
    }

    /// <summary>
    /// 加载widget
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="szName">物件名稱</param>
    /// <param name="parent">掛載目標節點</param>
    /// <param name="visible">顯示</param>
    /// <param name="key">獨立key(避免重複加載)</param>
    /// <param name="saveToDic">記錄至清單</param>
    /// <param name="fistSibling">顯示在最下面</param>
    /// <returns></returns>
    public virtual T LoadWidget<T>(string szName, Transform parent, bool visible, string key = "", bool saveToDic = true, bool fistSibling = false, bool isShowOnRT = false) where T : IUIWidget
    {
        // An empty key falls back to the prefab path. Loading the same prefab twice without a key
        // therefore reuses the first instance when saveToDic is true.
        if (key == string.Empty)
        {
            key = szName;
        }

        if (saveToDic)
        {
            // Only the registry lookup prevents duplicates; with saveToDic false, every call
            // creates a fresh instance that is never tracked.
            T temp = getWidgetByKey<T>(key);
            if (temp != null)
            {
                return temp;
            }
        }

        GameObject prefab = GameUIUtil.getPrefeb(szName);

        if (prefab == null)
        {
            GameUtil.LogWarning("LoadWidget", "Not Exist:" + szName);
            //2020/12/22 不良場景直接crash
            throw new System.NullReferenceException();
        }

        GameObject newObj = GameObject.Instantiate(prefab);
        if (newObj != null)
        {
            newObj.name = key;
            // A null parent mounts the widget under the UI root itself.
            newObj.transform.SetParent(parent == null ? transform : parent);

            if (fistSibling)
            {
                newObj.transform.SetAsFirstSibling();
            }
            RectTransform rtTransform = newObj.GetComponent<RectTransform>();
            // Zero offsets stretch the rect to its anchors, and resetting scale and position
            // clears what Instantiate and SetParent left behind. A full-stretch prefab then fills
            // its parent exactly.
            rtTransform.offsetMax = Vector2.zero;
            rtTransform.offsetMin = Vector2.zero;
            rtTransform.localScale = Vector3.one;
            rtTransform.localPosition = Vector3.zero;


            if (newObj.layer == LayerMask.NameToLayer(ResourceDef.Layer_ENUM.MainUI.ToString()))
            {
                // Applies only to MainUI-layer, full-stretch prefabs without an Animator, and only
                // when the screen is exactly 1125 pixels wide. In that case the top edge is pulled
                // down 110 units while the bottom stays where it is.
                if (Screen.width == 1125 && rtTransform.anchorMin == Vector2.zero && rtTransform.anchorMax == Vector2.one && newObj.GetComponent<Animator>() == null)
                {
                    rtTransform.offsetMax = new Vector2(0, -110);
                }
            }

            // The component is looked up first and added only if the prefab lacks it, so T may be
            // authored on the prefab or attached at load time.
            T ui = newObj.GetComponent<T>();

            if (ui == null)
            {
                ui = newObj.AddComponent<T>();
            }

            if (ui != null)
            {
                ui.InstallCommonWidget();
                ui.AddCanvasGroup();

                ui.SetVisible(visible);
                // The awake animation runs as a coroutine on this UISystem, so Unity stops it if
                // this object is disabled or destroyed.
                StartCoroutine(ui.PlayAwakeAnim());

                if (saveToDic)
                {
                    // The current last entry is the widget the new one goes on top of. It is told
                    // it is now behind before the new widget is appended.
                    if (WidgetList.Count > 0)
                    {
                        IUIWidget iShowingBehindWiget = WidgetList[WidgetList.Count - 1].Widget;

                        if (iShowingBehindWiget.CanShowingBehind)
                        {
                            iShowingBehindWiget.ShowingBehind();
                        }
                    }

                    WidgetList.Add(new UISystemData(key, ui));

                    if (ui.CanShowingTop)
                    {
                        ui.ShowingTop();
                    }

                    // Dialog panels are also registered with the dialog canvas. Passing isShowOnRT
                    // requires rtCanvas to be assigned.
                    if (ui.IsDialogPanel())
                    {
                        dialogCanvas.AddWidget(ui);
                    }

                    if (isShowOnRT)
                    {
                        rtCanvas.AddWidget(ui);
                    }

                    // Text is refreshed only for widgets that are registered in the list.
                    ui.RefreshText();
                }
            }

            return ui;
        }

        // Reached only when Instantiate returns null; it falls back to a registry lookup by key.
        return getWidgetByKey<T>(key);
    }

    /// <summary>
    /// 加载widget
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="szName"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public virtual T LoadWidget<T>(string szName, string key = "", bool isShowOnRT = false) where T : IUIWidget
    {
        // Shortcut that loads visible, registered, under the UI root and not as first sibling.
        return LoadWidget<T>(
            szName,
            null,
            true,
            key,
            true, false, isShowOnRT);
    }

    public void LoadWidgetAsync<T>(string szName, string key = "", IUIWidget.CBLoadWidgetDone<T> CB_LoadDone = null, bool isShowOnRT = false) where T : IUIWidget
    {
        if (key == string.Empty)
        {
            key = szName;
        }

        // For an existing widget the callback runs synchronously, before this method returns;
        // otherwise the coroutine runs it later.
        T temp = getWidgetByKey<T>(key);

        //如果widget已存在，直接傳出後return
        if (temp != null)
        {
            if (CB_LoadDone != null)
            {
                CB_LoadDone(temp);
            }
            return;
        }

        //如果沒有才進流程讀prefeb
        StartCoroutine(LoadWidgetAsycing<T>(szName, key, CB_LoadDone, isShowOnRT));
    }

    IEnumerator LoadWidgetAsycing<T>(string szName, string key, IUIWidget.CBLoadWidgetDone<T> CB_LoadDone = null, bool isShowOnRT = false) where T : IUIWidget
    {
        // One flag is shared by every concurrent async load, and whichever load finishes first
        // clears it.
        IsLoading = true;
        // If another request is already loading this prefab, wait for that request instead of
        // issuing a second pool request.
        if (PrefabPoolManager.getInstance().IsPrefabInLoading(szName))
        {
            yield return new WaitUntil(() => !PrefabPoolManager.getInstance().IsPrefabInLoading(szName));
        }
        else
        {
            yield return PrefabPoolManager.getInstance().GetPrefabAsync(new PrefabPoolManager.PrefabLoadInfo[] { new PrefabPoolManager.PrefabLoadInfo(szName, false, false, true) });
        }

        // The prefab is now in the pool, so the synchronous LoadWidget instantiates it. If the
        // same key was registered while waiting, the registered instance is returned instead.
        T ui = LoadWidget<T>(szName, key, isShowOnRT);
        if (CB_LoadDone != null)
        {
            CB_LoadDone(ui);
        }

        IsLoading = false;
    }

    /// <summary>
    /// LoadWidget包裝多塞一個使用firstSibling的版本
    /// </summary>
    public virtual T LoadWidget<T>(string szName, bool visible, string key = "", bool firstSibling = false, bool isShowOnRT = false) where T : IUIWidget
    {
        return LoadWidget<T>(
            szName,
            null,
            visible,
            key,
            true,
            firstSibling, isShowOnRT);
    }

    /// <summary>
    /// 移除 Window
    /// </summary>
    /// <param name="szName">名字</param>
    /// <param name="action">移除後要做的動作</param>
    /// <param name="SendTutorial">送新手觸發</param>
    /// <param name="isAnim">有動畫消失</param>
    public void UnloadWidget(string szName, System.Action action = null, bool SendTutorial = true, bool isAnim = false)
    {
        // Looks the widget up by registry key, which equals the prefab path when no key was given
        // on load.
        UISystemData temp = WidgetList.Find(
            (a) => { return a.Name == szName; }
        );

        if (temp != null)
        {
            IUIWidget iShowingBehindWiget = temp.Widget;

            if (iShowingBehindWiget.CanShowingBehind)
            {
                iShowingBehindWiget.ShowingBehind();
            }
            // Observer events are removed only after AppMain reports that initialization has
            // finished.
            if (AppMain.initFinish)
            {
                IEventObserver observer = ScriptableSingleton<GameEngine>.GetSingleton().QueryPlugin<IGlobalPlugin>().QueryObserver(typeof(UIObserver).Name);
                foreach (int itr in temp.Widget.Events)
                {
                    observer.RemoveEvent(itr);
                }
            }

            // Removed from the list before destruction, so the top-widget check below already
            // ignores it.
            WidgetList.Remove(temp);

            if (temp.Widget != null && temp.Widget.gameObject != null)
            {
                temp.Widget.RemoveFullScreenBg(true);

                // Both action and Destroy run inside the callback passed to DestoryWithAnim, so
                // when they run depends on that method and on isAnim.
                temp.Widget.DestoryWithAnim(() =>
                {
                    if (action != null)
                    {
                        action();
                    }

                    Destroy(temp.Widget.gameObject);
                }, isAnim);

            }

            // The new last entry is now the top widget and is notified if it accepts that.
            if (WidgetList.Count > 0)
            {
                IUIWidget topWidget = WidgetList[WidgetList.Count - 1].Widget;

                if (topWidget.CanShowingTop)
                {
                    topWidget.ShowingTop();
                }
            }
        }
    }


    /// <summary>
    /// 移除所有UI Widget
    /// </summary>
    /// <param name="exceptUI">移除除了</param>
    public void UnloadAllWidget(params string[] exceptUI)
    {
        IEventObserver observer = ScriptableSingleton<GameEngine>.GetSingleton().QueryPlugin<IGlobalPlugin>().QueryObserver(typeof(UIObserver).Name);
        // Walks backwards so that RemoveAt does not shift entries that have not been visited yet.
        for (int i = WidgetList.Count - 1; i >= 0; i--)
        {
            UISystemData temp = WidgetList[i];
            if (temp != null)
            {
                if (temp.Widget != null && temp.Widget.gameObject)
                {
                    bool isUnload = true;
                    if (exceptUI != null && exceptUI.Length > 0)
                    {
                        // Exceptions match the widget's runtime class name, not its registry key.
                        // Passing "UIYesNo" keeps every UIYesNo box.
                        string szUIKey = temp.Widget.GetType().Name;
                        foreach (string str in exceptUI)
                        {
                            if (str.Equals(szUIKey))
                            {
                                isUnload = false;
                                break;
                            }
                        }
                    }
                    if (isUnload)
                    {
                        foreach (int itr in WidgetList[i].Widget.Events)
                        {
                            observer.RemoveEvent(itr);
                        }
                        // Destroyed immediately, without the animation callback, the ShowingBehind
                        // or ShowingTop notifications, or the RemoveFullScreenBg call that
                        // UnloadWidget makes.
                        GameObject.Destroy(temp.Widget.gameObject);
                        WidgetList.RemoveAt(i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// YesNo方式的對話框
    /// </summary>
    /// <param name="text"></param>
    /// <param name="args"></param>
    /// <param name="leftBtnCallback">左邊是yes</param>
    /// <param name="rightBtnCallback">右邊是no</param>
    /// <param name="resName"></param>
    /// <param name="CBLoadDone">傳出CB新弄的boxUI</param>
    public void BoxYesNo(string text, object args = null, MessageBoxCallback leftBtnCallback = null, MessageBoxCallback rightBtnCallback = null, string resName = "", IUIWidget.CBLoadWidgetDone<IUIWidget> CBLoadDone = null)
    {
        Box(BoxStyle.YESNO, text, args, leftBtnCallback, rightBtnCallback, resName, CBLoadDone);
    }

    /// <summary>
    /// 對話框 UIYesNo
    /// </summary>
    /// <param name="style"></param>
    /// <param name="text"></param>
    /// <param name="args"></param>
    /// <param name="leftBtnCallback"></param>
    /// <param name="rightBtnCallback"></param>
    /// <param name="resName"></param>
    /// <param name="CBLoadDone"></param>
    public void Box(BoxStyle style, string text, object args = null, MessageBoxCallback leftBtnCallback = null, MessageBoxCallback rightBtnCallback = null, string resName = "", IUIWidget.CBLoadWidgetDone<IUIWidget> CBLoadDone = null)
    {
        // Only YESNO is handled; any other style returns without showing anything.
        if (style != BoxStyle.YESNO) return;

        if (resName == string.Empty)
        {
            resName = "UI/UIYesNo";
        }

        // Loaded with an empty key, so the key is the resource path. A second call for the same
        // path while that box is registered reconfigures the existing box.
        LoadWidgetAsync(resName, string.Empty, (UIYesNo box) =>
        {
            box.Args = args;
            box.Enter = leftBtnCallback;
            box.Exit = rightBtnCallback;
            box.SetText(text);

            if (CBLoadDone != null)
            {
                CBLoadDone(box);
            }
        });
    }

    /// <summary>
    /// 用在UIYES的對話框
    /// </summary>
    /// <param name="text"></param>
    public void Box(string text)
    {
        // Uses the UIYES prefab with args 0. The left button unloads that prefab by its path,
        // which is its key because Box loads with an empty key, and then returns true.
        Box(BoxStyle.YESNO, text, 0,
            (bool bFlag, object args) =>
            {
                UnloadWidget("UI/UIYES");

                return true;
            }, null, "UI/UIYES");
    }

    #region ToolBoardwalk

    public bool ToolSetWidgetVisible(string key, bool isVisible)
    {
        // Returns true when a widget is registered under that key.
        UISystemData temp = WidgetList.Find(
            (a) => { return a.Name == key; }
        );

        if (temp != null)
        {
            temp.Widget.SetVisible(isVisible);
            return true;
        }
        return false;
    }

    public bool ToolSetWidgetVisible(bool isVisible, params string[] widgetTypes)
    {
        foreach (var widgetType in widgetTypes)
        {
            // Matches by runtime class name; only the first registered widget of each name is
            // changed.
            UISystemData temp = WidgetList.Find(
                                    (a) => { return a.Widget.GetType().Name.Equals(widgetType); }
                                );
            if (temp != null)
            {
                temp.Widget.SetVisible(isVisible);
            }
        }
        return false;
    }

    #endregion

    private GUIStyle guiStyle;
    private void Start()
    {
        // The style is built only in debug builds; otherwise guiStyle stays null.
        if (GameUtil.isDebugBuild())
        {
            guiStyle = new GUIStyle();
            guiStyle.richText = true;
            guiStyle.fontSize = 40;
            guiStyle.normal.textColor = Color.white;
            guiStyle.fontStyle = FontStyle.Normal;
            Texture2D black_clear_tex = new Texture2D(2, 2);
            for (int i = 0; i < 2; ++i)
            {
                for (int j = 0; j < 2; ++j)
                {
                    // Each of the 2x2 pixels is halfway between black and clear, which gives black
                    // at 0.5 alpha.
                    black_clear_tex.SetPixel(i, j, Color.Lerp(Color.black, Color.clear, 0.5f));
                }
            }
            black_clear_tex.Apply();
            guiStyle.normal.background = black_clear_tex;
        }
    }

    /// <summary>
    /// 是選單列表
    /// </summary>
    private List<string> popupList = new List<string>();

    /// <summary>
    /// 選單起始位置
    /// </summary>
    private Vector2 ScrollPos = Vector3.zero;

    /// <summary>
    /// 開關打開
    /// </summary>
    private bool IsShowDebug = true;
}
