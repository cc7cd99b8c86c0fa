/*
 * Reads a press and release while a unit is inside this trigger and measures how long it was held
 * against pressTime. It then moves the unit along two three-point iTween paths that form an arc,
 * and the arc's length scales with the hold time. A press counts only while isCheckTrigger is set.
 * A release within 0.2 s of pressTime either way is a success. During the jump the unit's
 * AutoMoveAndRotate is off, and MoveComplete turns it back on. A failed jump runs only the first
 * half of the arc, then hands the unit to physics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Utility;

public class JumaUseAnimAction : BaseControlAction
{
    public float pressTime;
    public float jumpDistance;
    float curJumpDistance;

    GameObject jumpUnit;
    float startTime;
    bool isPress = false;
    bool isSuccess = true;
    public override void ExcuteAction()
    {
        if (colliderUnit == null)
        {
            return;
        }
        if (IsMouseDown() && !isPress)
        {
            if (isCheckTrigger)
            {
                startTime = Time.time;
                isPress = true;
            }
            Debug.Log("JumpAction,Start");
        }

        if (IsMouseUp())
        {
            float holdTime = Time.time - startTime;
            // Example with pressTime 1: a release at 1.15 s passes and holdTime is clamped to 1,
            // while a release at 0.5 s fails and gives half of jumpDistance; Mathf.Lerp clamps t,
            // so a late release still gives the full distance.
            isSuccess = Mathf.Abs(holdTime - pressTime) < 0.2f;
            if (isSuccess)
            {
                holdTime = pressTime;
            }
            // The distance of this jump; the configured jumpDistance stays for later jumps.
            curJumpDistance = Mathf.Lerp(0, jumpDistance, holdTime / pressTime);
            // A release counts only if its press was accepted during this pass, and clearing
            // isCheckTrigger afterwards ignores any later input.
            if (isCheckTrigger && isPress)
            {
                StartJump(colliderUnit, holdTime);
                isPress = false;
            }
            isCheckTrigger = false;
        }
    }
    public void StartJump(GameObject colliderUnit, float jumpTime)
    {
        jumpUnit = colliderUnit;
        StartCoroutine(WaitJump(jumpTime));
        AutoMoveAndRotate scp = colliderUnit.GetComponent<AutoMoveAndRotate>();
        if (scp)
        {
            scp.enabled = false;
        }

    }
    /// <summary>
    /// The total time passed in is replaced below by a time worked out from the path length.
    /// </summary>
    IEnumerator WaitJump(float totalTime)
    {
        AutoMoveAndRotate scp = colliderUnit.GetComponent<AutoMoveAndRotate>();

        var basePosition = jumpUnit.transform.position;
        // path1 rises through a quarter forward and a quarter up to the apex at half forward and a
        // third up, and path2 starts at that apex. With distance 8 the points run (0,0), (2,2),
        // (4,2.67), then (6,2), (8,0) as (forward, up).
        var path1 = new Vector3[] { basePosition, basePosition + jumpUnit.transform.forward * curJumpDistance / 4 + jumpUnit.transform.up * curJumpDistance / 4, basePosition + jumpUnit.transform.forward * curJumpDistance / 2 + jumpUnit.transform.up * curJumpDistance / 3 };
        var path2 = new Vector3[] { basePosition + jumpUnit.transform.forward * curJumpDistance / 2 + jumpUnit.transform.up * curJumpDistance / 3, basePosition + jumpUnit.transform.forward * curJumpDistance * 3 / 4 + jumpUnit.transform.up * curJumpDistance / 4, basePosition + jumpUnit.transform.forward * curJumpDistance };
        float pathLength = 0;
        for (int i = 0; i < path1.Length - 1; i++)
        {
            pathLength += Vector3.Distance(path1[i], path1[i + 1]);
        }
        for (int i = 0; i < path2.Length - 1; i++)
        {
            pathLength += Vector3.Distance(path2[i], path2[i + 1]);
        }
        // Duration is the summed segment length divided by the z component of moveUnitsPerSecond,
        // plus one second.
        totalTime = pathLength / scp.moveUnitsPerSecond.value.z + 1;
        iTween.MoveTo(jumpUnit, totalTime / 2, path1, iTween.EaseType.easeOutSine);
        // A failed jump starts only the rising half, then goes straight to MoveComplete.
        if (!isSuccess)
        {
            MoveComplete();
            yield break;
        }
        iTween.MoveTo(jumpUnit, totalTime / 2, path2, iTween.EaseType.easeInOutSine);
        scp.enabled = false;
        // MoveComplete runs once half of the total time has passed.
        yield return new WaitForSeconds(totalTime / 2);
        MoveComplete();
    }
    void MoveComplete()
    {
        if (jumpUnit)
        {
            AutoMoveAndRotate scp = jumpUnit.GetComponent<AutoMoveAndRotate>();
            scp.enabled = true;
            // On failure, gravity is turned on, the collider stops being a trigger and a fixed
            // force is added, so the unit falls away instead of landing.
            if (!isSuccess)
            {
                scp.GetComponent<Rigidbody>().useGravity = true;
                scp.GetComponent<Collider>().isTrigger = false;
                scp.GetComponent<Rigidbody>().AddForce(500, -100, 500);
            }
            jumpUnit = null;
        }
    }
    public override void Init()
    {

    }

}
