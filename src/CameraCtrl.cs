/*
 * Keeps the camera trailing the object in Role at a fixed offset. Start polls CheckTarget until
 * Role is set, then records the current camera-to-role vector as Offset and stops polling.
 * LateUpdate eases the camera toward Role plus Offset each frame and, with isLookAt, turns it to
 * face the role. FixCameraPos jumps straight to that pose, and RotateOffset swings Offset around a
 * point through GameUtil.
 */
using UnityEngine;

public class CameraCtrl : MonoBehaviour
{
    public GameObject Role;

    public CameraAction CurCameraAction;

    public Vector3 Offset;

    private Vector3 TargetPos;

    //移动速度
    public float FollowSpeed;

    public bool isLookAt;

    public bool isCameraFollow = true;


    public void RotateOffset(Vector3 point, Vector3 axis, float angle)
    {
        Offset = GameUtil.V3RotateAround(Offset, point, axis, angle);

    }

    void Start()
    {
        // The repeat interval is the deltaTime read at Start, so the check runs roughly once per
        // frame until CancelInvoke in CheckTarget ends it.
        InvokeRepeating("CheckTarget", 0, Time.deltaTime);

    }

    public void CheckTarget()
    {
        if (Role)
        {
            Offset = transform.position - Role.transform.position;
            // CancelInvoke with no arguments cancels every pending Invoke on this behaviour, so
            // Offset is captured only once.
            CancelInvoke();
        }
    }

    public void FixCameraPos()
    {
        if (Role)
        {

            TargetPos = Role.transform.position + Offset;
            transform.position = TargetPos;
            if (isLookAt)
            {
                var rotate = Quaternion.LookRotation(Role.transform.position - transform.position);

                transform.rotation = rotate;

            }
        }
    }

    void LateUpdate()
    {
        if (this.isCameraFollow && Role)
        {

            TargetPos = Role.transform.position + Offset;
            // The blend factor depends on the frame time. With FollowSpeed 5 and a 0.02 s frame
            // the factor is 0.1, so the camera covers 10% of the remaining gap. Lerp clamps
            // factors at or above 1, which makes the camera snap to TargetPos.
            transform.position = Vector3.Lerp(transform.position, TargetPos, FollowSpeed * Time.deltaTime);
            if (isLookAt)
            {
                var rotate = Quaternion.LookRotation(Role.transform.position - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, rotate, FollowSpeed * Time.deltaTime);

            }

        }
    }



}
