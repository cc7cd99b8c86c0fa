/*
 * Routes Unity's lifecycle messages to abstract tail hooks, so subclasses implement only those
 * hooks. TailUpdate runs only while the component is enabled. A private flag tracks this and is
 * set before each enable or disable hook runs.
 */
using UnityEngine;

public abstract class BaseTail : MonoBehaviour {
    bool isEnable = false;
	// Use this for initialization
	void Awake () {
        TailAwake();
	}

	// Update is called once per frame
	void Update () {
        if(isEnable)
            TailUpdate();
    }
    void Start()
    {
        TailStart();
    }

    abstract public void TailDestroy();
    abstract public void TailAwake();
    abstract public void TailStart();
    abstract public void TailUpdate();
    abstract public void TailEnable();
    abstract public void TailDisable();

    void OnDestroy()
    {
        TailDestroy();
    }
    void OnEnable()
    {
        isEnable = true;
        TailEnable();
    }
    void OnDisable()
    {
        isEnable = false;
        TailDisable();
    }
}
