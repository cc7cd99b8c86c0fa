/*
 * Drives a tutorial highlight. SetHintObj lifts a target UI object into the widget's background,
 * adds a hand pointer and hooks the target's click so it leads to HintObjClick. HintObjClick puts
 * the object back at its old parent and sibling index, restores its layout and click handler, and
 * destroys the widget. CloseSelf, a click in the recorded area, and any press on the last step all
 * end in HintObjClick.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UITutorial : IUITutorial
{
    public const string handImg = "image_Hand";

    private enum TAG_LIST
    {
        image_Bg,
        Text_Hint
    }

    public GameObject bgImg;
    public Text hintText;

    /// <summary>
    /// Original sibling index and parent of the target, used to put it back in the same place.
    /// </summary>
    private int hintObjIndex;
    private Transform hintObj;
    private Transform orgineParent;
    public bool isLastStep;
    private LayoutGroup layoutGroup;
    /// <summary>
    /// The target's own click handler, held while the tutorial's handler replaces it.
    /// </summary>
    private IUIEventTriggerListener.VoidDelegate orgHintClick;


    // Use this for initialization
    void Awake()
    {
        Install(typeof(TAG_LIST));
        bgImg = Child[TAG_LIST.image_Bg.ToString()];
        hintText = GetChildComponent<Text>(TAG_LIST.Text_Hint.ToString());
    }

    public void InitInfo()
    {
        SetText(TAG_LIST.Text_Hint.ToString(), "LB_OPENHINT");
    }

    public override void CloseSelf()
    {
        HintObjClick();
    }

    public void SetHintObj(GameObject obj, GameObject parent, Vector2 offset = new Vector2())
    {
        GameUIUtil.setPrefebOnParentAsync("UI/" + handImg, obj.transform, true,
            prefab =>
            {
                // Places the hand half a width right and half a height down, e.g. a 200x80 rect
                // gives (100, -40) plus offset.
                var rect = obj.GetComponent<RectTransform>().rect;
                (prefab.transform as RectTransform).anchoredPosition =
                    new Vector2(rect.width / 2, -rect.height / 2) + offset;
                prefab.transform.SetParent(bgImg.transform);
            });

        // The layout is turned off so its siblings do not reflow while the target is away;
        // HintObjClick turns it back on.
        layoutGroup = obj.transform.parent.GetComponent<LayoutGroup>();
        if (layoutGroup != null)
        {
            layoutGroup.enabled = false;
        }

        orgineParent = obj.transform.parent;
        hintObjIndex = obj.transform.GetSiblingIndex();
        obj.transform.SetParent(parent.transform);
        obj.transform.SetAsFirstSibling();
        hintObj = obj.transform;
        var selectobj = hintObj.GetComponent<Selectable>();
        if (!selectobj)
        {
            selectobj = GameUtil.GetComponentInChildren<Selectable>(hintObj);
        }
        if (selectobj != null)
        {
            if (selectobj is Button)
            {
                // Removing before adding keeps repeated calls from stacking two handlers on the
                // same button.
                RemoveButtonOnClick(selectobj as Button, HintObjClick);
                AddButtonOnClick(selectobj as Button, HintObjClick);
            }
            else
            {
                orgHintClick = IUIEventTriggerListener.Get(selectobj.gameObject).onClick;
                if (orgHintClick != null)
                {
                    RegisterClickEvent(selectobj.gameObject, delegate { HintObjClick(); });
                }
            }
        }
        else
        {
            // With no Selectable to hook, clicks are found by CustomUpdate polling isClickOnRect
            // for this position.
            AddClickCheck(hintObj.position);
        }

        Vector3 uiscreenPositon =
            MonoBehaviourSingleton<UISystem>.GetSingleton().camera.WorldToScreenPoint(hintObj.position); //转屏幕坐标
        hintObj.position = MonoBehaviourSingleton<UISystem>.GetSingleton().camera.ScreenToWorldPoint(uiscreenPositon);
    }

    public void HintObjClick()
    {
        if (hintObj)
        {
            hintObj.SetParent(orgineParent);
            hintObj.SetSiblingIndex(hintObjIndex);
            if (layoutGroup != null)
            {
                layoutGroup.enabled = true;
            }

            var selectobj = hintObj.GetComponent<Selectable>();
            if (!selectobj)
            {
                selectobj = GameUtil.GetComponentInChildren<Selectable>(hintObj);
            }
            if (selectobj != null)
            {
                if (orgHintClick != null)
                {
                    RegisterClickEvent(selectobj.gameObject, orgHintClick);
                    // The handler is restored and called once, so the click on the highlighted
                    // object still does its usual action.
                    orgHintClick(selectobj.gameObject, null);
                }


                if (selectobj is Button)
                {
                    RemoveButtonOnClick(selectobj as Button, HintObjClick);
                }
            }
        }

        if (gameObject)
        {
            // Destroying the widget is what ends the wait in GuideManager's waitUIClose.
            DestroyObject(gameObject);
        }
    }

    protected override void CustomUpdate()
    {
        if (isClickOnRect)
        {
            HintObjClick();
        }

        // On the last step any mouse press closes the tutorial, not just a click on the target.
        if (isLastStep && Input.GetMouseButtonDown(0))
        {
            CloseSelf();
        }
    }
}
