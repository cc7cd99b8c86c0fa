/*
 * Gathers the MRCameraNode components under the object tagged CameraPath when the object wakes.
 * PlayAnim then moves the main camera through those nodes in that order, one linear iTween move
 * per node, each lasting that node's musicTime.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MRCameraPath : MonoBehaviour
{
    public GameObject Target;
    int curIndex=0;

    private LinkedList<MRCameraNode> _pathList = new LinkedList<MRCameraNode>();



    private void Awake()
    {
        // 카메라가 이동할 경로를  가져온다.
        GameObject cameraPath = GameObject.FindGameObjectWithTag(ResourceDef.TAG_ENUM.CameraPath.ToString());
        // Without a tagged object the list stays empty, so the coroutine ends at once.
        if (cameraPath == null)
            return;
        List<MRCameraNode> nodeList = cameraPath.GetComponentsInChildren<MRCameraNode>().ToList();
        nodeList.ForEach(c => _pathList.AddLast(c));


    }

    private void Start()
    {
    }

    public void PlayAnim()
    {
        StartCoroutine(this.WaitPlayAnim());
    }

    private IEnumerator WaitPlayAnim()
    {
        Camera camera = Camera.main;
        LinkedListNode<MRCameraNode> path = _pathList.First;

        while (path != null)
        {
            MRCameraNode nextPath = path.Value;


            float animTime = nextPath.pathInfo.musicTime;
            iTween.MoveTo(camera.gameObject, nextPath.transform.position, animTime, iTween.EaseType.linear);
            // Waiting as long as the move lasts keeps moves from overlapping; a musicTime of 2
            // gives a two-second leg before the next node starts.
            yield return new WaitForSeconds(animTime);
            path = path.Next;
            
           
        }
        yield return null;
    }

    void LateUpdate()
    {
        if (Camera.main != null)
        {
            if (Target)
            {
            }
        }
    }
}
