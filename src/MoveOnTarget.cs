using System;
using UnityEngine;

/// <summary>
/// Flies its object to a target: it waits time seconds, then moves at speed units per second until
/// it reaches the target, then calls onFinish once.
/// </summary>
public class MoveOnTarget : MonoBehaviour
{
    GameObject target;
    float speed;
    float delay;
    Action onFinish;

    public void SetInfo(GameObject target, float speed, float time, Action onFinish)
    {
        this.target = target;
        this.speed = speed;
        this.delay = time;
        this.onFinish = onFinish;
        enabled = true;
    }

    void Update()
    {
        if (!target)
        {
            return;
        }
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, target.transform.position) < 0.1f)
        {
            target = null;
            Action cb = onFinish;
            onFinish = null;
            if (cb != null)
            {
                cb();
            }
        }
    }
}
