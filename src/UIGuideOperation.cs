/*
 * Shows the in-game operation guide overlay. Init stores the guide type, pauses play for every
 * type except NONE and sets the hint text for the press types. Update then waits for a mouse
 * release for PRESSUP or a press for any other type, resumes the game and closes the overlay.
 */
using UnityEngine;

public class UIGuideOperation : IUIWidget
{
    GuideType GuideType;

    private void Awake()
    {
        Install(typeof(TAGLIST));
    }

    private enum TAGLIST
    {
        Text_Hint,
        image_Tap
    }

    // Update is called once per frame
    public void Update()
    {
        if (GuideType == GuideType.PRESSUP)
        {
            if (Input.GetMouseButtonUp(0))
            {
                GameManager.Instance.GameResume();
                CloseSelf();
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                GameManager.Instance.GameResume();
                CloseSelf();
            }
        }
    }

    public void Init(GuideType guideType, bool showHint)
    {
        GuideType = guideType;
        // As first sibling it is drawn behind the other children of its parent.
        transform.SetAsFirstSibling();
        // Hidden rather than deactivated, so Update still resumes play on the asked input.
        SetVisible(showHint);
        switch (guideType)
        {
            case GuideType.NONE:
                // NONE does not pause; it only clears IsStartGame on the role, and the next press
                // still resumes and closes.
                GameManager.Instance.RoleCtrl.IsStartGame = false;
                break;
            // ROTATE pauses with no hint text set.
            case GuideType.ROTATE:
                GameManager.Instance.GamePause();
                break;
            case GuideType.LONGPRESS:
                GameManager.Instance.GamePause();
                SetText(TAGLIST.Text_Hint.ToString(), "LB_LONGPRESS");
                break;
            case GuideType.PRESSUP:
                GameManager.Instance.GamePause();
                SetText(TAGLIST.Text_Hint.ToString(), "LB_PRESSUP");
                break;
            case GuideType.QUICKPRESS:
                GameManager.Instance.GamePause();
                SetText(TAGLIST.Text_Hint.ToString(), "LB_QUICKPRESS");
                break;
        }
    }
}
