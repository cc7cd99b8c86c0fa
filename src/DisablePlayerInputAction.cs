/*
 * When run with a collider unit, it only clears isCheckTrigger.
 */
using UnityEngine;

public class DisablePlayerInputAction : PlayerAction
{
	public override void ExcuteAction()
	{
		if (!colliderUnit)
			return;
		isCheckTrigger = false;
	}

	public override void Init()
	{
	}
}
