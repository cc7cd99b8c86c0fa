/*
 * Base MonoBehaviour for UI panels. Install looks up descendants by name and caches them in Child,
 * and most helpers then find a component by that cached name to set text, images, toggles,
 * buttons, sliders and input fields; for names that were never installed they do nothing or return
 * a default. SetText passes every string through LangProxy and remembers language keys per label
 * in textDic, so ReloadAllText can apply them again. Progress bars are registered by child name
 * into ProgressDelegates and stepped through UpdateProgressBar. Visibility goes through a
 * CanvasGroup in cg when one is known, otherwise through SetActive. Opening, closing and list
 * scrolling run through Animator triggers with AnimateEvent or UIAnimHelper callbacks, or through
 * the WaitStartMoveTo coroutine, which shares isListScrolling, ListToPos and ListFinishCallBack
 * with the list helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using UnityEngine.Events;
using System.Text.RegularExpressions;

public class IUIWidget : MonoBehaviour
{
    public const int WORLD_TO_SCREEN_DT = 50;

    bool _isShowingTop = false; //标记，是否显示在最前面

    /// <summary>
    /// Maps each label to the language key last given to it through SetText; ReloadAllText replays
    /// these pairs, and entries for labels that were later destroyed are never removed here.
    /// </summary>
    public Dictionary<UnityEngine.UI.Text, string> textDic = new Dictionary<UnityEngine.UI.Text, string>();

    /// <summary>
    /// Filled by Install. When several descendants share a name, only the first one met in
    /// GetComponentsInChildren order is kept, because later matches find the key already present.
    /// </summary>
    public Dictionary<string, GameObject> Child = new Dictionary<string, GameObject>();

    public bool isTriggerTutorial = false;


    /// <summary>
    /// Keyed by the same child names as Child, since RegisterProgressBar looks the bar's Image or
    /// Slider up through GetChildComponent.
    /// </summary>
    public Dictionary<string, IUIProgressDelegate> ProgressDelegates = new Dictionary<string, IUIProgressDelegate>();
    /// <summary>
    /// InitAnim sets this to false whenever an Animator exists, and only the AnimateEvent finish
    /// callback sets it back to true.
    /// </summary>
    public bool isInited = true;    // whether anim has been initialized

    public Animator Anim;

    /// <summary>
    /// Set by CloseSelf before the unload request; nothing in this class clears it again.
    /// </summary>
    public bool isWidgetClosing = false;

    public string tutorialParam;



    public bool isShowingTop
    {
        get { return _isShowingTop; }
    }

    /// <summary>
    /// CanShowingTop and CanShowingBehind are always opposite: a widget already on top can only be
    /// sent behind, and one behind can only be brought to the top.
    /// </summary>
    public bool CanShowingTop
    {
        get {
            return !isShowingTop ;
        }
    }
    public bool CanShowingBehind
    {
        get {
            return isShowingTop;
        }
    }

    /// <summary>
    /// 是否是模态界面
    /// </summary>
    public virtual bool IsDialogPanel()
    {
        try
        {
            // Any exception raised while reading the tag is swallowed and the panel counts as not
            // modal.
            return this.tag == "DialogUI";
        }
        catch (Exception e)
        {
            e.ToString();
        }

        return false;
    }

    #region CallBack
    public delegate void CBLoadWidgetDone<T>(T widget) where T : IUIWidget;
    #endregion    

    #region Progress
    /// <summary>
    /// Keys that were never registered are ignored. The Image or Slider behind the delegate is left
    /// as it is.
    /// </summary>
    public void UnRegisterProgressBar(string Key)
    {
        if (ProgressDelegates.ContainsKey(Key))
        {
            ProgressDelegates.Remove(Key);
        }
    }
    /// <summary>
    /// An already registered key returns its stored delegate, and the transformTime passed in is
    /// then ignored. If the child was not installed, or has neither an Image nor a Slider, this
    /// returns null and stores nothing.
    /// </summary>
    public IUIProgressDelegate RegisterProgressBar(string Key, float transformTime=2.0f)
    {
        IUIProgressDelegate ret = null;
        ProgressDelegates.TryGetValue(Key, out ret);
        if (ret == null)
        {
            Image progress_image = GetChildComponent<Image>(Key);
            if (progress_image != null)
            {
                ret = new IUIProgressDelegate(Key, progress_image, transformTime);
                // Add is used for the Image case; the Slider case below assigns through the
                // indexer, so a child that has both does not throw a duplicate key error.
                ProgressDelegates.Add(Key, ret);
            }
            Slider slider = GetChildComponent<Slider>(Key);
            if (slider != null)
            {
                ret = new IUIProgressDelegate(Key, slider, transformTime);
                // A child with both an Image and a Slider keeps the Slider's delegate, the one returned.
                ProgressDelegates[Key] = ret;
            }
        }
        return ret;
    }
    #endregion
     
    public GameObject FullScreenBg;
    bool isRemovingFullScreenBg = false;
    /// <summary>
    /// Loads the shared background prefab under this widget and moves it to the first sibling, so
    /// it draws behind the panel's other children. Its Animator is enabled only when no other live
    /// background exists. When onClick is given, the first Image found gets a Button, and that
    /// Button's listeners are replaced with onClick.
    /// </summary>
    public void AddFullScreenBg(Action onClick = null)
    {
        bool hasOtherBg = false;
        isRemovingFullScreenBg = false;
        GameObject[] obj = GameObject.FindGameObjectsWithTag("UIBg");
        // At least two tagged objects are needed before any of them is counted, so with exactly
        // one UIBg object hasOtherBg stays false and the animator plays.
        if (obj.Count() > 1)
        {
            for (int i = 0; i < obj.Length; i++)
            {
                IUIWidget ui = obj[i].GetComponent<IUIWidget>();
                // Backgrounds that RemoveFullScreenBg(true) is fading out are skipped, so a panel
                // opening during another panel's close still gets its own animation.
                if (ui && !ui.isRemovingFullScreenBg)
                {
                    hasOtherBg = true;
                    break;
                }
            }
        }

        // An existing background is reused. After a destroy finishes, Unity's overloaded null
        // comparison makes the stale reference equal null, so a fresh one is loaded.
        if (FullScreenBg == null)
        {
            FullScreenBg = MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<IUIWidget>("UI/UI_FullScreenBg", transform, true, this.name + "_FullScreenBg").gameObject;
        }
        if (FullScreenBg)
        {
            FullScreenBg.GetComponent<Animator>().enabled = !hasOtherBg;
            // The name is set on every call, which overrides the name passed to LoadWidget.
            FullScreenBg.name = "UI/UI_FullScreenBg";
            FullScreenBg.transform.SetAsFirstSibling();
            if (onClick != null)
            {
                Image fullScreenImgObj = GameUtil.GetComponentInChildren<Image>(FullScreenBg.transform);
                if (fullScreenImgObj)
                {
                    Button button = fullScreenImgObj.GetComponent<Button>();
                    if (!button)
                    {
                        button = fullScreenImgObj.gameObject.AddComponent<Button>();
                    }
                    // All earlier listeners are removed first, so calling AddFullScreenBg again
                    // does not stack click handlers.
                    RemoveButtonOnClick(button);
                    AddButtonOnClick(button, () =>
                    {
                        if (onClick != null)
                        {
                            onClick();
                        }
                    });
                }
            }
        }

    }

    /// <summary>
    /// With isAnim, the background is marked as removing so that other panels' AddFullScreenBg
    /// ignores it. The "destory" trigger then fires and the object is destroyed 0.25 seconds later;
    /// without isAnim it is destroyed at once.
    /// </summary>
    public void RemoveFullScreenBg(bool isAnim=false)
    {
        if (FullScreenBg)
        {
            if (isAnim)
            {
                // The background prefab must carry an IUIWidget and an Animator, and its
                // controller must define this trigger name exactly.
                FullScreenBg.GetComponent<IUIWidget>().isRemovingFullScreenBg = true;
                Animator anim = FullScreenBg.GetComponent<Animator>();
                anim.SetTrigger("destory");
                DestroyObject(FullScreenBg, 0.25f);
            }
            else
            {
                DestroyObject(FullScreenBg);
            }
        }
    }

    /// <summary>
    /// With no Animator, isInited is true at once. With one, it stays false until the AnimateEvent
    /// finish callback runs. That callback replaces any handler already set, and CloseWithAnim or
    /// OpenWithAnim overwrite it later.
    /// </summary>
    protected void InitAnim()
    {
        Animator anim = GetComponent<Animator>();
        isInited = anim == null; // whether anim has been initialized
        AnimateEvent animEvent = GetComponent<AnimateEvent>();
        if (animEvent != null)
        {
            animEvent.onAnimateFinish = () =>
            {
                isInited = true;
            };
        }
    }

    /// <summary>
    /// Waits until the Animator reports it is initialized. It then fires "awake" only if the
    /// controller declares a parameter with that name, so controllers without it are left
    /// untouched.
    /// </summary>
    public IEnumerator PlayAwakeAnim()
    {
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            yield return new WaitUntil(() => anim && anim.isInitialized);
            if (anim != null)
            {
                AnimatorControllerParameter state = anim.parameters.ToList().Find(p => p.name == "awake");
                if (state != null)
                {
                    anim.SetTrigger(state.name);
                }
            }
        }
    }

    public enum ANIM_SPECIALPARAM
    {
        special,
        specialBack
    }

    #region ProgressBar

    /// <summary>
    /// 还原状态，主要是从当前状态回到第一个状态 
    /// </summary>
    public void ResetProgressBarStatus(string key)
    {
        IUIProgressDelegate dlgt = null;
        ProgressDelegates.TryGetValue(key, out dlgt);
        if (dlgt != null)
        {
            dlgt.ResetStatus();
        }
    }

    /// <summary>
    /// Steps every registered delegate once per call, whatever its key.
    /// </summary>
    public void UpdateProgressBar()
    {
        foreach (var item in ProgressDelegates)
        {
            item.Value.Update();
        }
    }

    /// <summary>
    /// 逐个使用多阶段的Phase中的进度值来进行更新，更新完这个Phase的进度条之后，可以通过CanMoveNext函数
    /// 来通知是否可以继续进行下一个Phase的更新，如果返回值是true则可以继续，否则暂停。
    /// </summary>
    public bool UpdateProgressBar(string key ,IUIProgressDelegatePhase curPhase)
    {
        // The key must already be registered through RegisterProgressBar, because
        // GetProgressBarDelegate returns null for unknown keys and the delegate is used without a
        // check.
        IUIProgressDelegate dlgt = GetProgressBarDelegate(key);
        dlgt.UpdateWithOnePhase(curPhase);

        return dlgt.CanMoveNext;
    }
    public IUIProgressDelegate GetProgressBarDelegate(string key)
    {
        IUIProgressDelegate dlgt = null;
        ProgressDelegates.TryGetValue(key, out dlgt);
        return dlgt;
    }
    #endregion

    //播放背景音乐
    public void PlaySound(string soundFile, float showTime)
    {
        // A null or empty file name leaves current sounds playing. Any other name first stops
        // every sound through UISoundHandler, so only the new one plays.
        if (!String.IsNullOrEmpty(soundFile))
        {
            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().StopAllSound();
            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound(soundFile, null);
        }
    }

	/// <summary>
	/// 返回组件世界坐标位置
	/// </summary>
	/// <returns>The child component world position.</returns>
	/// <param name="szName">Name or path of component.</param>
	public Vector3 GetChildComponentWorldPosition(String szName)
	{
		// A name that was never installed yields Vector3.zero, which cannot be told apart from a
		// child placed at the world origin.
		Vector3 vectorPosition = Vector3.zero;
		Transform curTransform = GetChildComponent<Transform>(szName);
		if (curTransform != null)
		{
			vectorPosition = curTransform.position;
		}

		return vectorPosition;
	}

    #region CommonWidget
    /// <summary>
    /// Member names double as child names: Install(typeof(COMMON_TAG_LIST)) looks for a descendant
    /// literally named BtnClose.
    /// </summary>
    enum COMMON_TAG_LIST
    {
        BtnClose,
    }
    public void InstallCommonWidget()
    {
        // If no BtnClose child exists, no listener is added. Each further call adds CloseSelf
        // again, because AddButtonOnClick does not remove earlier listeners.
        this.Install(typeof(COMMON_TAG_LIST));
        //手动RegisterButtonOnClick
        this.AddButtonOnClick(COMMON_TAG_LIST.BtnClose.ToString(), CloseSelf);
    }
    #endregion

    #region Child
    /// <summary>
    /// 装载控件数据
    /// </summary>
    /// <param name="aryName">控件名称</param>
    public void Install(params string[] aryName)
    {
        // The parameterless GetComponentsInChildren includes this object but skips inactive
        // GameObjects, so a child that is hidden at install time is not registered. The cost is
        // descendants times names.
        Transform[] objs = this.GetComponentsInChildren<Transform>();
        foreach (var obj in objs)
        {
            foreach (string itemName in aryName)
            {
                if (obj.name == itemName && !this.Child.ContainsKey(itemName))
                {
                    this.Child.Add(itemName, obj.gameObject);
                }
            }
        }
    }

    public void Install(System.Type tagEnum)
    {
        // Enum.GetNames returns the member names, so an enum can serve as the list of child names
        // to install.
        Install(System.Enum.GetNames(tagEnum));
    }

    /// <summary>
    /// Calls SetText again for every Text under this widget, which translates language keys and
    /// records them in textDic.
    /// </summary>
    public void RefreshText()
    {
        UnityEngine.UI.Text[] texts = GameUtil.GetComponentsInChildren<UnityEngine.UI.Text>(transform).ToArray();
        foreach (var t in texts)
        {
            // Unity supports best fit and font style overrides only on dynamic fonts, so for a
            // static font, or no font, both are turned off before the text is set.
            if (t.font)
            {
                if (!t.font.dynamic)
                {
                    t.resizeTextForBestFit = false;
                    t.fontStyle = UnityEngine.FontStyle.Normal;
                }
            }
            else
            {
                t.resizeTextForBestFit = false;
                t.fontStyle = UnityEngine.FontStyle.Normal;
            }
            // Leading and trailing whitespace is removed before the text is passed on, so a key
            // typed with stray spaces or line breaks still matches.
            string text = t.text.Trim();
            if (text.EndsWith("\n"))
            {
                text = text.Substring(0, text.LastIndexOf("\n"));
            }
            this.SetText(t, text);
        }
    }

    /// <summary>
    /// 卸载控件
    /// </summary>
    /// <param name="aryName">控件名称</param>
    public void Uninstall(string aryName)
    {
        // Only the name mapping is dropped; the GameObject itself is not touched.
        if (this.Child.ContainsKey(aryName))
        {
            this.Child.Remove(aryName);
        }
    }


    /// <summary>
    /// 装载控件数据
    /// </summary>
    /// <param name="aryName">控件名称</param>
    public void Install(string aryName)
    {
        this.Install(new string[] { aryName });
    }
    #endregion

    #region toggle
    /// <summary>
    /// 设置Toggle控件的选中状态
    /// </summary>
    public void setToggleStatus(String szName, Boolean isOn)
    {
        if (this.Child.ContainsKey(szName))
        {
            // Setting isOn to a new value fires the Toggle's onValueChanged listeners.
            UnityEngine.UI.Toggle com = this.Child[szName].GetComponent<UnityEngine.UI.Toggle>();
            if (com)
            {
                com.isOn = isOn;
            }
        }
    }

    public Boolean getToggleStatus(String szName)
    {
        if (this.Child.ContainsKey(szName))
        {
            UnityEngine.UI.Toggle com = this.Child[szName].GetComponent<UnityEngine.UI.Toggle>();
            if (com)
            {
                return com.isOn;
            }
        }
        // A missing child or missing Toggle reads as false, the same as an unchecked toggle.
        return false;
    }
    #endregion
    /// <summary>
    /// 关闭窗口
    /// </summary>
    public virtual void CloseSelf()
    {
        isWidgetClosing = true;
        // The flag is set before the unload request, so code that runs during the unload can tell
        // the widget is closing.
        MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget(this.name, null, true, false);
    }


    public virtual void CloseNotify(object data)
    {
        // data must be a Notification, because note is dereferenced without a check. The panel
        // closes only when the payload is a Type equal to this exact runtime type, so base or
        // derived types do not match.
        Notification note = data as Notification;
        if (note.data!=null &&note.data is Type)
        {
            Type type = note.data as Type;
            if (type == this.GetType())
            {
                this.CloseSelf();
            }
        }
    }
    public virtual void ReloadData()
    { 
    }
    /// <summary>
    /// 获取可见状态
    /// </summary>
    /// <param name="szName">控件名称</param>
    public bool GetVisible(string szName)
    {
        // Checks activeSelf only, so a child that is active but sits under an inactive parent
        // counts as visible, and CanvasGroup alpha is ignored here, unlike in GetVisible().
        return this.Child.ContainsKey(szName) && this.Child[szName].activeSelf;
    }

    /// <summary>
    /// 移除按钮事件
    /// </summary>
    public void RemoveButtonOnClick(string szName)
    {
        Button com = this.GetChildComponent<Button>(szName);
        if (com)
        {
            // RemoveAllListeners clears only listeners added from code; persistent listeners set
            // in the Inspector stay.
            com.onClick.RemoveAllListeners();
        }
    }

     /// <summary>
     /// With a call, only that delegate instance is removed, so it must be the same object that was
     /// added; a new lambda with the same body does not match.
     /// </summary>
     public void RemoveButtonOnClick(Button btn, UnityAction call=null)
    {
        if (btn)
        {
            if (call == null)
            {
                btn.onClick.RemoveAllListeners();
            }
            else
            {
                btn.onClick.RemoveListener(call);
            }
        }
    }

    public void AddButtonOnClick(Button btn, UnityEngine.Events.UnityAction call)
    {
        if(btn)
        {
            // default will block bg raycast
            if (btn.image)
            {
                // Forces the button's image to receive raycasts, so clicks reach the button.
                // Listeners accumulate across calls, and a null button is ignored.
                btn.image.raycastTarget = true;
            }
            btn.onClick.AddListener(call);
        }
    }

    /// <summary>
    /// 设置按钮事件[允许其他按钮监听]
    /// </summary>
    public void AddButtonOnClick(string szName, UnityEngine.Events.UnityAction call)
    {
        Button com = this.GetChildComponent<Button>(szName);
        AddButtonOnClick(com, call);
    }

    /// <summary>
    /// Each call while visible starts one more wandering coroutine. The coroutine never ends by
    /// itself; it stops only when the object is disabled or destroyed, or its coroutines are
    /// stopped.
    /// </summary>
    public void Floated()
    {
        if (GetVisible())
        {
            StartCoroutine(StartFloated());
        }
    }

    protected IEnumerator StartFloated()
    {
        // The start position is captured once, so every target stays within ±5 units of it on x
        // and y. At 2 units per second, a target offset of (3, -4) is 5 units away and takes 2.5
        // seconds.
        Vector3 oldPos = this.transform.localPosition;

        float speed = 2.0f;
        float range = 5.0f;

        while (true)
        {
            float randomX = UnityEngine.Random.Range(-range, range);
            float randomY = UnityEngine.Random.Range(-range, range);
            Vector3 newPos = oldPos + new Vector3(randomX, randomY, 0.0f);

            // Only x and y are compared, so z is left as it is. MoveTowards lands exactly on the
            // target, which ends the inner loop.
            while (new Vector2(this.transform.localPosition.x,this.transform.localPosition.y) != new Vector2(newPos.x, newPos.y))
            {
                this.transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(newPos.x, newPos.y, newPos.z), Time.deltaTime * speed);
                yield return 0;
            }

        }
    }

    /// <summary>
    /// Holds a single callback, so a second StartScaleTo before the first one finishes replaces the
    /// first callback.
    /// </summary>
    Action ScaleFinishCB;

    protected void StartScaleTo(Transform transform,Vector3 from,Vector3 to,float time,Action FinishCallBack = null)
    {
        transform.localScale = from;
        ScaleFinishCB = FinishCallBack;
        // The completion method is named by string, so this string must stay in step with
        // ScaleFinishCallBack below.
        iTween.ScaleTo(transform.gameObject, to, time,"ScaleFinishCallBack",this.gameObject);
    }

    void ScaleFinishCallBack()
    {
        if (ScaleFinishCB != null)
        {
            ScaleFinishCB();      
        }
        // Cleared after the call, so each StartScaleTo finishes at most once.
        ScaleFinishCB = null;
    }

    protected void StartMoveTo(Transform transform, Vector3 from, Vector3 to, float time, Action FinishCallBack = null)
    {
        RectTransform rTransform = transform.GetComponent<RectTransform>();
        this.StartMoveTo(rTransform, from, to, time, FinishCallBack);
    }

    protected void StartMoveTo(RectTransform transform,Vector3 from,Vector3 to, float time, Action FinishCallBack = null)
    {
        StartCoroutine(WaitStartMoveTo(transform, from, to, time, FinishCallBack));
    }

    /// <summary>
    /// Waits one frame, snaps to from, then moves at a fixed speed of distance divided by time. For
    /// example, from (0,0) to (0,300) in 0.2 seconds moves at 1500 units per second. The loop stops
    /// within 1 unit of the target and then snaps exactly onto it.
    /// </summary>
    protected IEnumerator WaitStartMoveTo(RectTransform transform, Vector3 from, Vector3 to, float time, Action FinishCallBack = null)
    {
        yield return 0;
        transform.anchoredPosition = from;
        float speed = Vector3.Distance(to, from) / time;
        // Only a list scroll moves a transform other than the widget's own; only it follows ListToPos.
        bool isListMove = transform != this.transform;

        while (transform && Vector3.Distance(transform.anchoredPosition, to) > 1)
        {
            transform.anchoredPosition = Vector3.MoveTowards(transform.anchoredPosition, new Vector3(to.x, to.y, to.z), Time.deltaTime * speed);
            if (isListScrolling && isListMove)
            {
                // A list scroll follows ListToPos if a later StartShowList call changes it. The
                // speed is not recomputed, so the move keeps its original rate toward the new
                // target.
                to = ListToPos;
            }
            yield return 0;
        }
        if (transform)
        {
            transform.anchoredPosition = to;
        }
        // FinishCallBack runs even if the transform was destroyed during the move.
        if (FinishCallBack != null)
        {
            FinishCallBack();
        }
        if (isListMove)
        {
            // The scroll state and the queued callbacks are cleared before the queued callbacks
            // run, so one of them can start a fresh smooth scroll. This call's own FinishCallBack
            // has already run before them.
            isListScrolling = false;
            Action listFinishCallBack = ListFinishCallBack;
            ListFinishCallBack = null;
            if (listFinishCallBack != null)
            {
                listFinishCallBack();
            }
        }
    }

    #region 可见性
    /// <summary>
    /// 显示
    /// </summary>    
    public void Show()
    {
        this.SetVisible(true);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        this.SetVisible(false);
    }

    /// <summary>
    /// 设置为最顶层展示
    /// </summary>
    public void ShowingTop()
    {
        // Sets the flag and then calls the parameterless SetVisible hook, which does nothing in
        // this class; it does not change visibility itself.
        _isShowingTop = true;
        SetVisible();
    }

    /// <summary>
    /// 设置为非最顶层展示
    /// </summary>
    public void ShowingBehind()
    {
        _isShowingTop = false;
        OnShowingBehind();
    }

    /// <summary>
    /// A hook for subclasses, called when the widget becomes the top one; it is separate from
    /// SetVisible(bool).
    /// </summary>
    public virtual void SetVisible()
    {
    }

    public virtual void OnShowingBehind()
    {
    }


    /// <summary>
    /// 设置可见性
    /// </summary>
    /// <param name="szName">控件名称</param>
    /// <param name="bVisible">显示状态 false=隐藏 true=显示</param>
    public void Show(string szName, bool bVisible)
    {
        // The != null check also catches a cached child that has since been destroyed, through
        // Unity's overloaded equality.
        if (this.Child.ContainsKey(szName) && this.Child[szName] != null
            && this.Child[szName].activeSelf != bVisible)
        {
            this.Show(this.Child[szName], bVisible);
        }
    }

    /// <summary>
    /// 设置可见性
    /// </summary>
    /// <param name="szName">控件名称</param>
    /// <param name="bVisible">显示状态 false=隐藏 true=显示</param>
    public void Show(GameObject obj, bool bVisible)
    {
        // Acts only when the active state actually changes, so an already active object whose
        // CanvasGroup alpha is 0 stays invisible. When the state does change, alpha is set to
        // match.
        if (obj != null && obj.activeSelf != bVisible)
        {
            CanvasGroup canvg = obj.GetComponent<CanvasGroup>();
            if (canvg)
            {
                canvg.alpha = !bVisible ? 0 : 1;
            }
            obj.SetActive(bVisible);
        }
    }

    /// <summary>
    /// Once cg is set, SetVisible(bool) hides through alpha and raycast blocking instead of
    /// deactivating the object.
    /// </summary>
    public void AddCanvasGroup()
    {
        if (cg == null)
        {
            cg = gameObject.AddComponent<CanvasGroup>();
        }
    }



    /// <summary>
    /// While this is set, hiding keeps the GameObject active, so its scripts and coroutines keep
    /// running; deactivating would stop the coroutines.
    /// </summary>
    public CanvasGroup cg;

    /// <summary>
    /// 设置可见性
    /// </summary>
    /// <param name="bVisible">显示状态 false=隐藏 true=显示</param>
    public virtual void SetVisible(Boolean bVisible)
    {
        // Only a cg that is already assigned is used; none is looked up here. A GetVisible() call
        // that finds a CanvasGroup therefore switches later SetVisible calls from SetActive to
        // alpha.
        if (cg)
        {
            cg.alpha = !bVisible ? 0 : 1;
            cg.blocksRaycasts = bVisible;
            cg.interactable = bVisible;
        }
        else
        {
            gameObject.SetActive(bVisible);
        }
    }

    /// <summary>
    /// 获取可见状态
    /// </summary>
    public virtual bool GetVisible()
    {
        if (cg == null)
        {
            // The lookup result is cached in cg, which changes how SetVisible(bool) behaves from
            // then on.
            cg = gameObject.GetComponent<CanvasGroup>();
        }
        if (cg)
        {
            // Any nonzero alpha, even 0.01, counts as visible.
            return cg.alpha != 0;
        }
        return gameObject.activeSelf;
    }
    #endregion

    #region 注册事件


    /// <summary>
    /// 注册按钮事件
    /// </summary>
    /// <param name="szName">按钮名称</param>
    /// <param name="callback">回调函数</param>
    public void RegisterClickEvent(String szName, IUIEventTriggerListener.VoidDelegate callback)
    {
        if (this.Child.ContainsKey(szName))
        {
            // Assigns rather than adds, so each child holds one click callback, and a new
            // registration replaces the old one. Names that were never installed are ignored.
            IUIEventTriggerListener.Get(this.Child[szName]).onClick = callback;
        }
    }

    /// <summary>
    /// 取消按钮注册事件
    /// </summary>
    /// <param name="szName">按钮名称</param>
    public void UnRegistClickEvent(String szName)
    {
        if (this.Child.ContainsKey(szName))
        {
            IUIEventTriggerListener.Get(this.Child[szName]).onClick = null;
        }
    }

    /// <summary>
    /// 注册按钮事件
    /// </summary>
    /// <param name="target">按钮</param>
    /// <param name="callback">回调函数</param>
    public void RegisterClickEvent(GameObject target, IUIEventTriggerListener.VoidDelegate callback)
    {
        IUIEventTriggerListener.Get(target).onClick = callback;
    }

    /// <summary>
    /// 取消按钮注册事件
    /// </summary>
    /// <param name="target">按钮</param>
    public void UnRegistClickEvent(GameObject target)
    {
        IUIEventTriggerListener.Get(target).onClick = null;
    }
    #endregion
    /// <summary>
    /// Records the id of every SubscribeEvent call, duplicates included; nothing in this class
    /// unsubscribes or clears the list.
    /// </summary>
    public List<int> Events = new List<int>();

    /// <summary>
    /// 注册事件监听
    /// </summary>
    /// <param name="nID">监听的事件</param>
    public void SubscribeEvent(int nID, EventCallback callback)
    {
        Events.Add(nID);
        // The observer is looked up on every call, by the name of the UIObserver type, through the
        // GameEngine global plugin.
        IEventObserver observer = ScriptableSingleton<GameEngine>.GetSingleton().QueryPlugin<IGlobalPlugin>().QueryObserver(typeof(UIObserver).Name);
        observer.SubscribeEvent(nID, callback);
    }

    /// <summary>
    /// 显示影藏所有子物体
    /// </summary>
    public void showHideChildren(bool isShow)
    {
        // Enumerating a Transform yields only direct children, so grandchildren keep their own
        // active flags and simply follow their parent in the hierarchy.
        foreach (var item in this.transform)
        {
            Transform t = item as Transform;
            if (t.gameObject != this.gameObject)
            {
                t.gameObject.SetActive(isShow);
            }
        }
    }


    #region Common
    public T GetChildComponent<T>(string szName) where T : Component
    {
        // Returns null both when the name was never installed and when the child lacks the
        // component.
        if (this.Child.ContainsKey(szName))
        {
            return this.Child[szName].GetComponent<T>();
        }
        return null;
    }
    public T AddChildComponent<T>(string szName) where T : Component
    {
        // Adds a new component on each call, even if the child already has one.
        if (this.Child.ContainsKey(szName))
        {
            return this.Child[szName].AddComponent<T>();
        }
        return null;
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    /// <param name="szName">图片控件名称</param>
    /// <param name="imgPath">图片路径</param>
    public void SetImage(String szName, String imgPath)
    {
        if (this.Child.ContainsKey(szName))
        {
            Image com = this.Child[szName].GetComponent<Image>();
            if (com)
            {
                // Each call builds a new Sprite that covers the whole texture with a centre pivot.
                // A missing child, Image or texture leaves the current sprite in place.
                Texture texAdj = GameUIUtil.getTexture(imgPath);
                if (texAdj)
                {
                    Sprite sp = Sprite.Create(texAdj as Texture2D, new Rect(0, 0, texAdj.width, texAdj.height), new Vector2(0.5f, 0.5f));
                    com.sprite = sp;
                }
            }
        }
    }


    /// <summary>
    /// 设置按钮是否可点击,不可点击的按钮会变灰
    /// </summary>
    /// <param name="szName">按钮控件名称</param>
    /// <param name="isEnable">true=可点击 false=不可点击</param>
    public void SetBtnEnable(String szName, Boolean isEnable, Boolean needGray = true)
    {
        Button com = this.GetChildComponent<Button>(szName);
        if (com)
        {
            SetBtnEnable(com, isEnable, needGray);
        } 
    }

    /// <summary>
    /// 设置按钮是否可点击,不可点击的按钮会变灰
    /// </summary>
    /// <param name="btn">按钮控件名称</param>
    /// <param name="isEnable">true=可点击 false=不可点击</param>
    public void SetBtnEnable(Button btn, Boolean isEnable, Boolean needGray = true)
    {
        if (btn)
        {
            // Both interactable and enabled are set, so a disabled button neither responds nor
            // runs its transition. Graying through GameUIUtil happens only when needGray is true.
            btn.interactable = isEnable;
            btn.enabled = isEnable;

            // 将Image以及Image子物体颜色变灰
			if (needGray) {
				GameUIUtil.setImagesGray (btn.transform, !isEnable, 0.2f);
			}
        } 
    }

    /// <summary>
    /// 设置文字(可文字国际化)
    /// </summary>
    /// <param name="szName">按钮名称</param>
    /// <param name="text">按钮文字</param>        
    public void SetText(String szName, String text)
    {
        if (this.Child.ContainsKey(szName))
        {
            // The child's own Text is used first. Otherwise, for a Button, the first Text beneath
            // it is used; any other child without a Text is left unchanged.
            Text com = this.Child[szName].GetComponent<Text>();
            if (com)
            {
                SetText(com, text);
            }
            else
            {
                var btn = this.Child[szName].GetComponent<Button>();
                if (btn != null)
                {
                    com = btn.GetComponentInChildren<Text>();
                    if (com)
                    {
                        SetText(com, text);
                    }
                }
            }
        }
    }

    public void SetText(Button btn,string text)
    {
        // btn must not be null, since its children are searched without a check.
        Text com = btn.GetComponentInChildren<Text>();
        if (com)
        {
            SetText(com, text);
        }
    }

    public void ReloadAllText()
    {
        // Changing a Dictionary inside foreach throws, but each stored key is passed back
        // unchanged, so SetText finds it equal and writes nothing. Labels that have been destroyed
        // fail the if (lab) test and are skipped.
        foreach (var item in textDic)
        {
            SetText(item.Key, item.Value); 
        }  
    }


    /// <summary>
    /// For example, SetText(lab, key) stores the key and shows its translation; a later
    /// SetText(lab, "Score 10") removes lab from textDic, so ReloadAllText leaves that label alone
    /// from then on.
    /// </summary>
    public void SetText(Text lab, String text)
    { 
        if (lab)
        {
            // Only language keys are stored per label, so ReloadAllText can translate them again
            // after a language change; other text drops the label's key.
            if (MonoBehaviourSingleton<LangProxy>.GetSingleton().IsLangKey(text))
            {
                if (!textDic.ContainsKey(lab))
                {
                    textDic.Add(lab, text);
                }
                else
                {
                    if (!textDic[lab].Equals(text))
                    {
                        textDic[lab] = text;
                    }
                }
            }
            else
            {
                textDic.Remove(lab);
            }
            
             // Every string, whether a key or not, goes through getText before display, and the
             // label is written only when the result differs.
             text = MonoBehaviourSingleton<LangProxy>.GetSingleton().getText(text, null);
             if (lab.text != text)
             {
                 lab.text = text;
            }
        }
    }

    public void SetTextColor(String szName, Color color)
    {
        if (this.Child.ContainsKey(szName))
        {
            GameObject obj = this.Child[szName];
            // Unlike SetText, this falls back to any Text among the child's descendants, not only
            // one under a Button.
            Text com = obj.GetComponent<Text>();
            if (!com)
            {
                com = obj.GetComponentInChildren<Text>();
            }

            if (com)
            {
                SetTextColor(com, color);
            }
        }
    }
    public void SetTextColor(Text lab,Color color)
    {
        if (lab)
        {
            lab.color = color;
        }
    }

    /// <summary>
    /// 获取输入框的文字
    /// </summary>
    /// <param name="szName">输入框名称</param>
    /// <returns>文字</returns>
    public String GetInputText(String szName)
    {
        InputField edit = this.GetChildComponent<InputField>(szName);
        if (edit)
        {
            return edit.text;
        }
        // A missing child or InputField reads as an empty string, the same as an empty field.
        return string.Empty;
    }
    public void SetInputText(String szName, string text)
    {
        InputField edit = this.GetChildComponent<InputField>(szName);
        if (edit)
        {
            // Setting InputField.text fires its onValueChanged listeners when the value changes.
            edit.text = text;
        }
    }

    /// <summary>
    /// 设置Slider进度
    /// </summary>
    /// <param name="szName">Slider名称</param>
    /// <param name="fProgress">进度值</param>
    public void SetSlider(String szName, float fProgress)
    {
        Slider com = this.GetChildComponent<Slider>(szName);
        if (com)
        {
            // Slider clamps the value to its min and max and fires onValueChanged when the value
            // changes.
            com.value = fProgress;
        }
    }

    /// <summary>
    /// 设置按钮是否可用
    /// </summary>
    /// <param name="szName">按钮名称</param>
    /// <param name="disibled">是否生效</param>
    public void SetDisibled(String szName, Boolean disibled)
    {
        Button com = this.GetChildComponent<Button>(szName);
        if (com)
        {
            // The flag goes straight into enabled, so true enables the button; interactable and
            // graying are not touched.
            com.enabled = disibled;
        }
    }
    #endregion

    #region Animation
    /// <summary>
    /// Needs an AnimateEvent on this object whenever a callback is passed, since it is used without
    /// a check. Each wrapper clears itself after its first call, so it fires once. The "open"
    /// trigger is reset first so that a pending open cannot play after close. With no Animator,
    /// nothing happens and the callbacks never run.
    /// </summary>
    public void CloseWithAnim(AnimateEvent.VoidDelegate onAnimateFinish = null, AnimateEvent.VoidDelegate onAnimateSpecial = null)
    {
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            AnimateEvent animEvent = GetComponent<AnimateEvent>();
            if (onAnimateFinish != null)
            {
                animEvent.onAnimateFinish = () =>
                {
                    onAnimateFinish();
                    animEvent.onAnimateFinish = null;
                };
            }
            if (onAnimateSpecial != null)
            {
                animEvent.onAnimateSpecial = () =>
                {
                    onAnimateSpecial();
                    animEvent.onAnimateSpecial = null;
                };
            }
            anim.ResetTrigger("open");
            anim.SetTrigger("close");
        } 
    }

    /// <summary>
    /// Mirrors CloseWithAnim: the pending "close" trigger is reset before "open" is set, and the
    /// finish callback runs once.
    /// </summary>
    public void OpenWithAnim(AnimateEvent.VoidDelegate onAnimateFinish = null)
    {
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            AnimateEvent animEvent = GetComponent<AnimateEvent>();
            if (onAnimateFinish != null)
            {
                animEvent.onAnimateFinish = () =>
                {
                    onAnimateFinish();
                    animEvent.onAnimateFinish = null;
                };
            }
            anim.ResetTrigger("close");
            anim.SetTrigger("open");
        }
    }

    /// <summary>
    /// 运动到中心显示
    /// </summary>
    public void PlayOpenAnim(Action onAnimateFinish = null)
    {
        // The Animator is disabled during the slide so it cannot write to the transform, then
        // re-enabled. The panel moves from x = -Screen.width to anchored (0,0) in 0.3 seconds; for
        // example, with a screen 1080 wide it starts at x = -1080. Because the target is this
        // widget's own RectTransform, the list scroll state is not touched.
        Animator anim = GetComponent<Animator>();
        if (anim)
        {
            anim.enabled = false;
        }
        StartMoveTo(GetComponent<RectTransform>(),new Vector3(-Screen.width,transform.localPosition.y,transform.localPosition.z),Vector3.zero,0.3f,
            () =>{
                if (anim)
                {
                    anim.enabled = true;
                }
                if(onAnimateFinish!=null)
                {
                    onAnimateFinish();
                }
            });
    }

    /// <summary>
    /// 运动到左边隐藏
    /// </summary>
    public void PlayCloseAnim(Action onAnimateFinish = null)
    {
        Animator anim = GetComponent<Animator>();
        if (anim)
        {
            anim.enabled = false;
        }
        // The current localPosition is used as the start anchoredPosition, and the panel slides
        // one screen width to the left while y and z stay as they are.
        this.StartMoveTo(GetComponent<RectTransform>(),transform.localPosition, new Vector3(-Screen.width, transform.localPosition.y, transform.localPosition.z), 0.3f,
            () =>
            {
                if (anim)
                {
                    anim.enabled = true;
                }
                if (onAnimateFinish != null)
                {
                    onAnimateFinish();
                }
            });
    }

    /// <summary>
    /// Tries three things in order. First, with an active Animator, a UIAnimHelper, a callback and
    /// a "destroy" parameter, it fires that trigger and UIAnimHelper later runs the callback once.
    /// Second, with isAnim, it slides left through PlayCloseAnim. Otherwise it runs the callback at
    /// once. The object is never destroyed here; that is left to the callback.
    /// </summary>
    public void DestoryWithAnim(AnimateEvent.VoidDelegate onAnimateFinish = null, bool isAnim=false)
    { 
        GameUtil.LogWarning("DestoryWithAnim", "DestoryWithAnim:" + this.name);
        Animator anim = GetComponent<Animator>();
        if (anim != null && anim.isActiveAndEnabled)
        {
            UIAnimHelper animEvent = GetComponent<UIAnimHelper>();
            if (animEvent != null && onAnimateFinish != null)
            {
                string triggerName = "destroy";
                bool isContains = false;
                foreach (var item in anim.parameters)
                {
                    if (item.name == triggerName)
                    {
                        isContains = true;
                        break;
                    }
                }

                if (isContains)
                {
                    animEvent.onAnimateFinish = () =>
                    {
                        onAnimateFinish();
                        animEvent.onAnimateFinish = null;
                    };

                    anim.SetTrigger(triggerName);
                    return;
                }
            }
        }

        if (isAnim)
        {
            PlayCloseAnim(() =>
            {
                if (onAnimateFinish != null)
                {
                    onAnimateFinish();
                }
            });
        }
        else
        {
            if (onAnimateFinish != null)
            {
                onAnimateFinish();
            }
        }

    }

    /// <summary>
    /// Shared with WaitStartMoveTo: true while a smooth list scroll runs, with ListToPos as its
    /// live target.
    /// </summary>
    private bool isListScrolling = false;
    private Vector3 ListToPos = Vector3.zero;
    // Finish callbacks of list scrolls asked for while one runs; they run when it ends.
    private Action ListFinishCallBack;

    /// <summary>
    /// Defers StartShowList by one frame and uses a fixed smooth time of 0.2 seconds.
    /// </summary>
    public IEnumerator waitScroll(ScrollRect list, int index, bool smooth)
    {
        yield return 0;
        StartShowList(list, index, smooth, 0.2f);
    }

    public void ShowList(ScrollRect list, int index = 0, bool isSmooth = false)
    {
         StartCoroutine(waitScroll(list, index, isSmooth));
    }

	/// <summary>
	/// Scrolls a vertical list so that item index sits at the top, by summing the heights of the
	/// items before it. The content is resized to the total item height, and the offset is clamped
	/// to the largest scroll that still fills the view. For example, three items 100 tall in a 250
	/// viewport with index 2 give moveToPos 200, a limit of 50, and a result of 50.
	/// </summary>
	public void StartShowList(ScrollRect list, int index = 0, bool isSmooth = false,float smoothTime = 0.2f,Action FinishCallBack = null)
    {
        if (list.content.childCount == 0)
        {
            // With an empty content, FinishCallBack is never called.
            return;
        }
 
        RectTransform content = list.content;
        List<RectTransform> itemList = new List<RectTransform>();
        float totalHeight = 0.0f;
        float moveToPos = 0.0f;
        //取到总高度
        for (int i = 0; i < list.content.childCount; i++)
        {
            // Only the children's own rect heights are summed; spacing or padding from any layout
            // group is not counted.
            RectTransform item = list.content.GetChild(i).GetComponent<RectTransform>();
            itemList.Add(item);
            if (i < index)
            {
                moveToPos += item.rect.height;
            }
            totalHeight += item.rect.height;
        }

        if (totalHeight != content.rect.height)
        {
            content.sizeDelta = new Vector2(content.sizeDelta.x, totalHeight);
        }
        // When the items do not overflow the view, a nonzero index scrolls to the top instead. The
        // nested call has index 0, so it cannot recurse again.
        if (index != 0 )
        {
			//item总高度小于等于显示内容，index稍微大点时滚动会出现问题
			if (totalHeight - list.GetComponent<RectTransform>().rect.height <= 0) 
			{
				// Falls back to scrolling to the top.
				StartShowList(list, 0, isSmooth, smoothTime, FinishCallBack);
				return;
			}
        }
        if (itemList.Count > 0)
        {
            // An active horizontal scrollbar adds its height to the limit, so the last item is not
            // hidden behind it.
            float finalMoveToPos = totalHeight - list.GetComponent<RectTransform>().rect.height + 
                ((list.horizontalScrollbar != null&&list.horizontalScrollbar.gameObject.activeSelf) ? list.horizontalScrollbar.GetComponent<RectTransform>().rect.height : 0);
            
            if (moveToPos>finalMoveToPos && finalMoveToPos > 0)
            {
                moveToPos = finalMoveToPos;
            }
            ListToPos = new Vector2(content.anchoredPosition.x, moveToPos);
            // An index equal to the item count jumps straight to the limit, bypassing the clamp;
            // an index past the count sums every height and is then clamped to the same limit.
            if (index == itemList.Count)
            {
                ListToPos = new Vector2(content.anchoredPosition.x, finalMoveToPos);
            }
            if (isSmooth)
            {
                Vector2 oldPos = content.anchoredPosition;

                // Only one smooth scroll runs at a time; a later call while scrolling updates
                // ListToPos, which the running move picks up as its new target, and its callback
                // runs when that move ends.
                if (!isListScrolling)
                {
                    isListScrolling = true;
                    StartMoveTo(content, content.anchoredPosition, ListToPos, smoothTime, FinishCallBack);                    
                }
                else
                {
                    // A scroll is already running: it picks up the new ListToPos on its next
                    // frame, and this callback is queued to run after the running scroll's own
                    // callback.
                    ListFinishCallBack += FinishCallBack;
                }
            }
            else
            {
                content.anchoredPosition = ListToPos;
                if (FinishCallBack != null)
                {
                    FinishCallBack();
                }
            }
        }

    }

	/// <summary>
	/// Assumes equal item heights: it multiplies the first child's height by index and uses the
	/// content's current height without resizing it. Returns true only when the target lies
	/// strictly before the scroll limit. For example, with items 100 tall, content 1000 and
	/// viewport 400, index 3 targets 300 and returns true, while index 7 is clamped to 600 and
	/// returns false.
	/// </summary>
	public bool ShowDynamicList(ScrollRect list, int index = 0, bool isSmooth = false,float smoothTime = 0.2f,Action FinishCallBack = null)
	{
		if (list.content.childCount == 0)
		{
			return false;
		}

		RectTransform content = list.content;
		int itemCount = 0;
		float totalHeight = 0.0f;
		float moveToPos = 0.0f;
		//取到总高度
		for (int i = 0; i < index; i++)
		{
			RectTransform item = list.content.GetChild(0).GetComponent<RectTransform>();
			moveToPos += item.rect.height;
			itemCount++;

		}
		totalHeight = list.content.rect.height;

		if (index != 0 )
		{
			//item总高度小于等于显示内容，index稍微大点时滚动会出现问题
			if (totalHeight - list.GetComponent<RectTransform>().rect.height <= 0) 
			{
				StartShowList(list, 0, isSmooth, smoothTime, FinishCallBack);
				// Returns false even though StartShowList has just scrolled to the top.
				return false;
			}
		}

		// Index 0 leaves itemCount at 0, so nothing moves, no callback runs and the result is
		// false.
		if (itemCount > 0)
		{
			float maxMovePos = totalHeight - list.GetComponent<RectTransform>().rect.height;
			bool bRet = moveToPos < maxMovePos;
			if (moveToPos > maxMovePos && maxMovePos > 0)
			{
				moveToPos = maxMovePos;
			}
			ListToPos = new Vector2(content.anchoredPosition.x, moveToPos);
			if (isSmooth)
			{
				Vector2 oldPos = content.anchoredPosition;

				if (!isListScrolling)
				{
					isListScrolling = true;
					StartMoveTo(content, content.anchoredPosition, ListToPos, smoothTime, FinishCallBack);                    
				}
				else
				{
					ListFinishCallBack += FinishCallBack;
				}
			}
			else
			{
				content.anchoredPosition = ListToPos;
				if (FinishCallBack != null)
				{
					FinishCallBack();
				}
			}

			return bRet;
		}

		return false;
	}

    #endregion

	/// <summary>
	/// 终止当前界面的声音
	/// </summary>
	public void StopSound()
	{
		// The ActorSoundType is read before the handler is removed, so the new handler gets the
		// same type; if there was no handler, it stays empty.
		string soundType = string.Empty;
		ActorSoundHandler actorSoundHandler = GetComponent<ActorSoundHandler>();
		if (actorSoundHandler) 
		{
			soundType = actorSoundHandler.ActorSoundType;
			// DestroyImmediate is used because Destroy waits until the end of the frame, while the
			// components are added again below in the same frame.
			DestroyImmediate (actorSoundHandler);
		}

		AudioSourceManager audioSourceManager = GetComponent<AudioSourceManager> ();
		if (audioSourceManager) 
		{
			DestroyImmediate (audioSourceManager);
		}

		AudioSource[] audioSources = GetComponents<AudioSource> ();
		foreach (var audioSource in audioSources) {
			if (audioSource) {
				DestroyImmediate (audioSource);
			}
		}

		//重新添加脚本
		actorSoundHandler = gameObject.AddComponent<ActorSoundHandler> ();
		actorSoundHandler.ActorSoundType = soundType;
		// Looked up again after the handler is added; it is enabled only if one is now present on
		// the object.
		audioSourceManager = GetComponent<AudioSourceManager> ();
		if (audioSourceManager) 
		{
			audioSourceManager.enabled = true;
		}
	}

    /// <summary>
    /// Both axes use preferred size, so the object takes the size its layout content asks for. An
    /// existing fitter is reused and overwritten.
    /// </summary>
    public void AddContentSizeFitter(GameObject content)
    {
        ContentSizeFitter sizeFit = content.GetComponent<ContentSizeFitter>();
        if (!sizeFit)
        {
            sizeFit = content.AddComponent<ContentSizeFitter>();
        }
        if (sizeFit)
        {
            sizeFit.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
            sizeFit.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        }
    }

    /// <summary>
    /// 以后缀脚本移动光标的位置
    /// <test1>test<a href="www">skglsdj</a><a>fsdfs</a>111</test1>
    /// if SpeedPerSecond=1, index move <= 0.15s, only word can cost time
    ///                          move <= 1s, only tag cost time, useful for new HP count anim
    /// </summary>
    public IEnumerator PlayTextAnim(Text text, float SpeedPerSecond)
    {
        String str = text.text;
        curAnimProc = 0.0f;
        int idx = 0;
        String showstr;

        while (curAnimProc < str.Length)
        {
            // analyse tag index
            if (str[idx] == '<')
            {
                while (++idx < str.Length && str[idx] != '>');
                while (++idx < str.Length && str[idx] != '>');
                // set orign cost time of tag to 0
                curAnimProc = idx;
            }
            idx++;

            // remove color of next word
            showstr = str.Substring(idx, str.Length - idx);
			showstr = Regex.Replace (showstr, @"\u003C[^\u003E]*\u003E", String.Empty);
            text.text = String.Format("{0}<color=#00000000>{1}</color>", str.Substring(0, idx), showstr);

            // wait util char move to target index
            while (curAnimProc < idx)
            {
                curAnimProc += SpeedPerSecond * Time.deltaTime;
                yield return 0;
            }
        }

        // The original string is restored, and curAnimProc is set to -1 one frame later, which
        // marks the animation as finished.
        text.text = str;

        yield return 0;
        curAnimProc = -1.0f;
    }

    /// <summary>
    /// Shared by every PlayTextAnim run on this widget: it is the current reveal position, and -1
    /// after a run ends.
    /// </summary>
    protected float curAnimProc = 0.0f;

   
    protected GUIStyle debugBtnStyle;
    public void InitGUIStyle()
    {
        if (debugBtnStyle == null)
        {
            // Built only once; later calls keep the existing style. The background is a new 2x2
            // texture.
            debugBtnStyle = new GUIStyle();
            debugBtnStyle.fontSize = 30;
            debugBtnStyle.alignment = TextAnchor.MiddleCenter;
            debugBtnStyle.normal.textColor = Color.black;
            debugBtnStyle.normal.background = new Texture2D(2, 2);
        }
    }

    /// <summary>
    /// 所有粒子隐藏
    /// </summary>
    public void HideAllParticle()
    {
        // The record is cleared and refilled, so ShowAllParticle restores the state from the
        // latest call. Calling this twice in a row records every particle as inactive, so a later
        // ShowAllParticle keeps them all hidden.
        particlesStatus.Clear();

        var particles = GameUtil.GetComponentsInChildren<ParticleSystem>(transform);
        particles.ForEach(p =>
        {
            if (p)
            {
                particlesStatus.Add(p.transform, p.gameObject.activeSelf);
                p.gameObject.SetActive(false);
            }
        });
    }

    public void ShowAllParticle()
    {
        var particles = GameUtil.GetComponentsInChildren<ParticleSystem>(transform);
        particles.ForEach(p =>
        {
            // Particle objects that were not recorded by HideAllParticle keep their current active
            // state.
            if (p && particlesStatus.ContainsKey(p.transform))
            {
                p.gameObject.SetActive(particlesStatus[p.transform]);
            }
        });
    }
    Dictionary<Transform, bool> particlesStatus = new Dictionary<Transform, bool>();

    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void DebugGUI()
    {

    }
}
