/*
 * When entered, sends an open-UI event for a non-empty path, then switches off its trigger check.
 */
using UnityEngine;

public class ShowUIAction : PlayerAction
{
    public string path = string.Empty;
    public override void ActionEnter()
    {
        if (!string.IsNullOrEmpty(path))
        {
            new OpenUIArg(path).SendEvent(0);
        }
        isCheckTrigger = false;
    }

    public override void Init()
    {
       
    }
}
