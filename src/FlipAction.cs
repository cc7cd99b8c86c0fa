/*
 * Rotates a road piece, and any bound object, by TargetRotate degrees around one of its own axes
 * while a unit crosses it, pointing gravity along the unit's down after each step. When a
 * PathGenerator instance exists, ActionEnter waits for a successful press. Otherwise it starts at
 * once, with a speed fitted to the piece length. CustomUpdate steps curRotate toward TargetRotate
 * each frame, and FinishRotate snaps the turn to the exact target and releases the unit. The unit
 * is parented to the piece during the turn unless the axis is FORWARD, and the role's tail is
 * hidden from enter to exit.
 */
using UnityEngine;
using UnityStandardAssets.Utility;

//翻转的同时向前移动
public class FlipAction: QuickPressAction
{
	#region ATTR

	public float rotateSpeed = 20F;
	public Vector3 rotate = Vector3.zero;
	public Vector3 RotateAxis;
	public QuickPressAction.DIRECTION FlipAxis;
	public float TargetRotate;

	public bool isRotateFinish
	{
		get
		{
			// Without a successful press and with no PathGenerator instance, the turn never counts
			// as finished. Otherwise it is finished once curRotate reaches or passes TargetRotate
			// on the target's side, and at once when the target is 0.
			if(!IsPressSuccess && !PathGenerator.instance)
				return false;

			if ((TargetRotate > 0 && TargetRotate - curRotate > 0) || (TargetRotate < 0 && TargetRotate - curRotate < 0))
			{
				return false;
			}
			return true;
		}
	}

	public CameraCtrl _cameraCtrl;

	private float curRotate = 0;
	#endregion

	#region FUction

	public override bool IsInAction()
	{
		return isMoving && !this.isRotateFinish;
	}

	public override void ForceMove(GameObject player, bool isStartMove = true)
	{
		base.ForceMove(player, isStartMove);
		if (isStartMove)
		{
			HandleUnitParent(true);
			// A forced move turns at a fixed 1000 degrees per second, replacing any speed fitted
			// in ActionEnter.
			rotateSpeed = 1000;
			if (player.GetComponent<AutoMoveAndRotate>())
				player.GetComponent<AutoMoveAndRotate>().isPause = true;
		}
		else if(player.GetComponent<AutoMoveAndRotate>())
		{
			handleUnit = player;
			FinishRotate();
		}
	}

	void FinishRotate()
	{
		// Undoing curRotate and then applying TargetRotate lands exactly on the target after an
		// overshoot: with a target of 90 and curRotate at 93, the net turn is -3.
		RotateRoad(-curRotate);
		RotateRoad(TargetRotate);
		curRotate = TargetRotate;
		handleUnit.GetComponent<AutoMoveAndRotate>().isPause = false;
		HandleUnitParent(false);
		handleUnit = null;
	}
	public override void CustomUpdate()
	{
		if (PathGenerator.instance && colliderUnit && IsPressSuccess && MoveStatus == QuickPressAction.MOVE_STATUS.NONE)
		{
			MoveStatus = QuickPressAction.MOVE_STATUS.UP;
			handleUnit = colliderUnit;

			if (handleUnit.GetComponent<AutoMoveAndRotate>())
			{
			}
		}

		if (!isRotateFinish && handleUnit)
		{
			if (MoveStatus != QuickPressAction.MOVE_STATUS.NONE)
			{
				float Speed = 0;
				switch (MoveStatus)
				{
					case QuickPressAction.MOVE_STATUS.UP:
						// The step takes the target's sign, so curRotate also moves toward a
						// negative target: at rotateSpeed 60 and deltaTime 0.02, a target of -90
						// is approached in steps of -1.2.
						Speed = Time.deltaTime * rotateSpeed;
						if (TargetRotate < 0)
							Speed = -Speed;
						break;
					case QuickPressAction.MOVE_STATUS.DOWN:
						Speed = -Time.deltaTime * rotateSpeed;
						if (TargetRotate < 0)
							Speed = -Speed;
						break;
				}
				if ((TargetRotate > 0 && TargetRotate - curRotate > 0) || (TargetRotate < 0 && TargetRotate - curRotate < 0))
				{
					curRotate += Speed;
					RotateRoad(Speed);
				}
				else
				{
					FinishRotate();
				}
			}
		}
		else if (handleUnit)
		{
			// When the turn counts as finished and a unit is still held, the unit is snapped to
			// the target and released here.
			FinishRotate();
		}

	}

	void RotateRoad(float angle)
	{
		if (handleUnit)
		{
			this.transform.RotateAround(this.transform.position, RotateAxis, angle);
			
			if (BindObject)
			{
				BindObject.transform.RotateAround(BindObject.transform.position, RotateAxis, angle);
			}

			if (FlipAxis == QuickPressAction.DIRECTION.FORWARD)
			{
				// Only the FORWARD axis turns the unit directly, because on the other axes the
				// unit is parented to the piece and turns with it.
				handleUnit.transform.RotateAround(handleUnit.transform.position, RotateAxis, angle);
			}
			GameManager.SetGravity(-handleUnit.transform.up * GameConfig.GRAVITY);
		}
	}

	public override void ActionExit()
	{
		base.ActionExit();

		if (handleUnit)
		{
			handleUnit.GetComponent<AutoMoveAndRotate>().isPause = false;
			HandleUnitParent(false);
			handleUnit = null;
		}
		CurRoleCtrl.ShowHideTail(true);
	}

	public override void ActionEnter()
	{
		#region X 是前进后退方向  Y 是左右 Z 是 上下方向
		switch (FlipAxis)
		{
			case QuickPressAction.DIRECTION.UP:
				RotateAxis = this.transform.up;
				break;
			case QuickPressAction.DIRECTION.FORWARD:
				RotateAxis = this.transform.forward;
				break;
			case QuickPressAction.DIRECTION.RIGHT:
				RotateAxis = this.transform.right;
				break;
		}
		#endregion

		RoleRunTime = 0;
		RoleRunStartTime = Time.time;

		if (PathGenerator.instance) {
			MoveStatus = QuickPressAction.MOVE_STATUS.NONE;
			HandleUnitParent(true);
		} else if (colliderUnit) {
			if(totalLength == 0)
                totalLength = this.transform.localScale.z * ResourceDef.BaseSize.y;

            // Turn time is the piece length less 10, divided by role speed: a piece 50 long at
            // speed 10 gives 4 seconds, so a target of 90 turns at 22.5 degrees per second.
            float time = (totalLength - 10)/ (GameManager.Instance ? GameManager.Instance.DefaultRoleSpeed : GameManager.DEFAULT_ROLE_SPEED);
			rotateSpeed = Mathf.Abs(TargetRotate/time);
			MoveStatus = QuickPressAction.MOVE_STATUS.UP;
            handleUnit = colliderUnit;
			HandleUnitParent(true);
		}

		CurRoleCtrl.ShowHideTail(false);
	}

	void HandleUnitParent(bool isPickIn)
	{
		if (handleUnit && FlipAxis != QuickPressAction.DIRECTION.FORWARD)
		{
			handleUnit.transform.SetParent(isPickIn ? this.transform : null, true);
		}
	}

	#endregion
}
