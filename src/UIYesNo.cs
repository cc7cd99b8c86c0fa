/*
 * Two-button confirmation box. Awake binds the six named children, Start wires the left and right
 * clicks and plays an open sound, and OnDestroy plays a close sound; both sounds are skipped when
 * an ActorSoundHandler sits on the same object. A left click calls Enter and a right click calls
 * Exit, each with true and Args, and then the box unloads itself by its object name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIYesNo : IUIBox {
    /// <summary>
    /// These constants are child object names, used both for Install and for every later lookup.
    /// </summary>
    public const string LEFT_BTN = "LeftBtn";
    public const string LEFT_LABEL = "LeftLabel";
    public const string RIGHT_BTN = "RightBtn";
    public const string RIGHT_LABEL = "RightLabel";
    public const string DESC_TEXT = "DescText";
    public const string DESC_PIC = "Pic";


    void Awake() {
        Install(new string[] { RIGHT_LABEL, DESC_TEXT, LEFT_BTN, LEFT_LABEL, RIGHT_BTN,DESC_PIC});
    }

    void Start() {
        RegisterClickEvent(LEFT_BTN, OnLeftBtnClicked);
        RegisterClickEvent(RIGHT_BTN, OnRightBtnClicked);
		
        if (gameObject.GetComponent<ActorSoundHandler>() == null)
        {
            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound("OnUIYesNoOpen", null);
        }
    }

    void OnDestroy()
    {
        if (gameObject.GetComponent<ActorSoundHandler>() == null)
        {
            MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound("OnUIYesNoClose", null);
        }
    }

    /// <summary>
    /// 设置按钮文案
    /// </summary>
    /// <param name="leftLabel"></param>
    /// <param name="rightLabel"></param>
    public void setBtnLabel(string leftLabel = null, string rightLabel = null) {
        // A null argument leaves that label unchanged, while an empty string clears it.
        if (leftLabel != null) {
            SetText(LEFT_LABEL, leftLabel);
        }
        if (rightLabel != null) {
            SetText(RIGHT_LABEL, rightLabel);
        }
    }

    /// <summary>
    /// Sends the base single-argument SetText to the description text child.
    /// </summary>
    public override void SetText(string text) {
        SetText(DESC_TEXT, text);
    }

    public Transform getPicture()
    {
        return GetChildComponent<Transform>(DESC_PIC);
    }

    public void setPicture(GameObject obj)
    {
        Transform pic = GetChildComponent<Transform>(DESC_PIC);
        // If the Pic child is missing, obj is left where it is and not reparented.
        if (pic != null) {
            obj.transform.SetParent(pic);
            obj.transform.localPosition = Vector3.zero;
            // Resets the attached object to unit scale at the Pic origin and copies Pic's local
            // rotation.
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.transform.localRotation = pic.transform.localRotation;
        }
    }

    public void OnLeftBtnClicked(GameObject go, BaseEventData eventData) {
        if (Enter != null) {
            // Callbacks run before the unload, so the box is still loaded while they execute.
            Enter(true, Args);
        }
        MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget(name);        
    }

    public void OnRightBtnClicked(GameObject go, BaseEventData eventData) {
      
        if (Exit != null) {
            // Exit also receives true; callers can tell the two sides apart only by which delegate
            // is called.
            Exit(true, Args);
        }
        MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadWidget(name);
    }
}
