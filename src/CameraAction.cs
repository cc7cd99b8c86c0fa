/*
 * Moves the main camera to a set pose when the action is entered, then hands it back to the shared
 * camera controller's follow mode, with an optional one-off shake. ActionEnter stops any iTween on
 * the camera, turns following off, tweens position and rotation linearly, and starts a coroutine
 * that turns following back on once the tween time has passed. Init must run before ActionEnter,
 * because it caches the main camera's transform.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class CameraAction : PlayerAction
{
	private Transform MainCamera;
	public Transform CameraPos;
	public float MoveSpeed = 15;
	public float CamFollowSpeed = 10;

	private float RecoverTime;
	private bool isCameraMove;

	public bool CanCameraShake;
	[Range(0.0f, 5f)]
	public float ShakeDurtion = 0.2f;
	private bool isCameraShake;

	private Transform Role { get { return GameManager.Instance.Role ? GameManager.Instance.Role.transform : null;}}
	private CameraCtrl cameCtrl;
	public CameraCtrl CameraCtrl
	{ 
		get
		{
			return GameManager.Instance ? GameManager.Instance.cameraCtrl : null; 
		}
		set
		{
			cameCtrl = value;
		}
	}

	public override void Init()
	{
		MainCamera = Camera.main.transform;
	}

	public override void CustomUpdate()
	{
		if (isCameraShake)
		{
			// One shake tween runs for the whole shake time.
			isCameraShake = false;
			MainCamera.DOShakePosition(ShakeDurtion, 1, 10);
		}
	}

	public override void ActionEnter()
	{
		CameraCtrl.CurCameraAction = this;
		iTween.Stop(MainCamera.gameObject);
		CameraCtrl.isCameraFollow = false;
		// The tween time comes from distance over speed, so a 30-unit move at the default
		// MoveSpeed of 15 takes 2 seconds.
		RecoverTime = Vector3.Distance(CameraPos.position, MainCamera.position) / MoveSpeed;
		iTween.MoveTo(MainCamera.gameObject, CameraPos.position, RecoverTime, iTween.EaseType.linear);
		iTween.RotateTo(MainCamera.gameObject, CameraPos.eulerAngles, RecoverTime, iTween.EaseType.linear);
		StartCoroutine(WaitForRecover());

		if (CanCameraShake)
		{
			isCameraShake = true;
			StartCoroutine(WaitForShakeEnd());
		}
	}

	IEnumerator WaitForRecover()
	{
		yield return new WaitForSeconds(RecoverTime);
		// Following is not restored if another CameraAction has become current in the meantime or
		// if no role exists.
		if (Role && CameraCtrl.CurCameraAction == this)
		{
			// The offset is taken from the pose the camera reached, so following keeps the framing
			// this action set.
			CameraCtrl.Offset = MainCamera.position - Role.position;
			CameraCtrl.isCameraFollow = true;
			CameraCtrl.FollowSpeed = CamFollowSpeed;
		}
	}

	IEnumerator WaitForShakeEnd()
	{
		yield return new WaitForSeconds(ShakeDurtion);
		isCameraShake = false;
	}
}
