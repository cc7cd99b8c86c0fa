/*
 * Outside the PathGenerator case, a collider unit stops the role, zeroes its speed and posts game
 * over with true. With a PathGenerator instance, it only clears isCheckTrigger.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

public class GameFinishAction : PlayerAction
{
	public override void ExcuteAction()
	{
		if (!colliderUnit)
			return;

		if (PathGenerator.instance)
		{
			isCheckTrigger = false;
			return;
		}

		CurRoleCtrl.ToStop();
		CurRoleCtrl.MoveSpeed = 0;
		NotificationCenter.DefaultCenter().PostNotification(this, NotifyEventDefine.EVENT_CB_GAME_OVER, true);
		isCheckTrigger = false;
	}

	public override void Init()
	{
	}
}
