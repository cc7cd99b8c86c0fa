/*
 * When run with a collider unit, it stops the role, zeroes its speed and posts game over with
 * false.
 */
using UnityEngine;

public class GameOverAction : PlayerAction
{
	public override void ExcuteAction()
	{
		if (!colliderUnit)
			return;

		CurRoleCtrl.ToStop();
		CurRoleCtrl.MoveSpeed = 0;
		NotificationCenter.DefaultCenter().PostNotification(this, NotifyEventDefine.EVENT_CB_GAME_OVER, false);
		isCheckTrigger = false;
	}

	public override void Init()
	{
	}
}
