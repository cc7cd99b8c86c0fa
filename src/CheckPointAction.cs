/*
 * On exit, passes this action to the game manager's SaveCheckPoint when a manager exists, then
 * clears isCheckTrigger.
 */
using UnityEngine;

public class CheckPointAction : PlayerAction
{
	public override void ActionExit()
	{
		if(GameManager.Instance)
			GameManager.Instance.SaveCheckPoint(this);
		isCheckTrigger = false;
	}

	public override void Init()
	{
	}
}
