/*
 * When the player enters this trigger, moves a background plane 150 units along z: the plane
 * tagged Plane2 if this object's parent has that tag, otherwise the plane tagged Plane1.
 */
using UnityEngine;

public class BgTrigger : MonoBehaviour
{
    GameObject bg;
	// Use this for initialization
	void Start () {
        // An empty placeholder until a trigger replaces it with the found plane.
        bg = new GameObject();
	}

    void OnTriggerEnter(Collider e)
    {
        if (e.CompareTag(ResourceDef.TAG_ENUM.Player.ToString()))
        {
            GameUtil.LogWarning("BgTrigger", "OnTriggerEnter" + e.ToString());

            if (gameObject.transform.parent.CompareTag("Plane2"))
            {
                bg = GameObject.FindGameObjectWithTag("Plane2");
                bg.transform.position += new Vector3(0, 0, 150);
            }
            else
            {
                bg = GameObject.FindGameObjectWithTag("Plane1");
                bg.transform.position += new Vector3(0, 0, 150);
            }
        }
    }
}
