using UnityEngine;

/// <summary>
/// Scene-wide singleton of a component: finds the live one or creates it on its own object, kept
/// across scenes. Other instances of T may still exist; GetSingleton returns the first found.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T GetSingleton()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<T>();
            if (instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                instance = go.AddComponent<T>();
            }
        }
        return instance;
    }
}
