/*
 * Serializable path-node record of position, rotation and music time. The constructors that take
 * values, including the copy constructor, set the fields through UpdateInfo, and ToString prints
 * only position and rotation.
 */
using UnityEngine;


//地图道路信息
[System.Serializable]
public class PathNodeInfo
{
    public Vector3 position;
    public Quaternion rotation;
    public float musicTime;
    public PathNodeInfo()
    {
    }

    /// <summary>
    /// Copies values; Vector3 and Quaternion are structs, so later changes to the source do not
    /// reach this copy.
    /// </summary>
    public PathNodeInfo(PathNodeInfo info)
    {
        UpdateInfo(info.position, info.rotation, info.musicTime);
    }

    public PathNodeInfo(Vector3 position, Quaternion rotation, float time)
    {
        UpdateInfo(position, rotation, time);
    }

    public void UpdateInfo(Vector3 position, Quaternion rotation, float time)
    {
        this.position = position;
        this.rotation = rotation;
        this.musicTime = time;
    }
    public override string ToString()
    {
        return string.Format("pos({0}),rot({1})", position.ToString(), rotation.ToString());
    }
}
