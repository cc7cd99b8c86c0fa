/*
 * Keeps a reference to a press action and clears its trigger check when executed.
 */
using UnityEngine;

public class ShowUIHintAction : PlayerAction
{
    //更新条件
    public PlayerAction pressObject;


    public override void ExcuteAction()
    {
        isCheckTrigger = false;
    }


    public override void Init()
    {
     
    }
}
