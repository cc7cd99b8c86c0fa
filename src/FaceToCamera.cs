/*
 * Each frame sets this object's rotation to the main camera's rotation combined with a fixed turn
 * from up to Normal, so it keeps facing the camera.
 */
using UnityEngine;

public class FaceToCamera : MonoBehaviour {
    public Camera m_Camera;
    private Quaternion direction;
    public Vector3 Normal = new Vector3(0, 1, 0);
    void Start()
    {
        m_Camera = Camera.main;
        direction = Quaternion.FromToRotation(new Vector3(0, 1, 0), Normal);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Camera)
            transform.rotation = m_Camera.transform.rotation * direction;
    }
}
