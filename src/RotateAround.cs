/*
 * Moves the object in a horizontal circle of radius aroundRadius around aroundPoint, advancing
 * angularSpeed degrees per second.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
    public Transform aroundPoint;
    public float angularSpeed;
    public float aroundRadius;
    private float angled;
    void Start()
    {
        if (aroundPoint)
        {
            Vector3 offsetVec = aroundPoint.rotation * Vector3.forward * aroundRadius;
            transform.position = new Vector3(offsetVec.x, aroundPoint.position.y, offsetVec.z);

        }
    }
    void Update()
    {
        if (aroundPoint)
        {
            // Kept within 0..360 so the angle keeps its precision over a long session.
            angled = (angled + angularSpeed * Time.deltaTime) % 360;
            // An angle of 0 puts the object on the +z side of the point and 90 puts it on +x. For
            // example, radius 2 at 90 degrees gives (2, 0, 0) plus the point's position.
            var x = aroundRadius * Mathf.Sin(angled*Mathf.Deg2Rad);
            var z = aroundRadius * Mathf.Cos(angled*Mathf.Deg2Rad);
            this.transform.localPosition = new Vector3(x, 0, z)+aroundPoint.position;
        }
    }
}
