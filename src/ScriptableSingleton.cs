using UnityEngine;

/// <summary>
/// One shared ScriptableObject instance, made on first use and made again once destroyed.
/// </summary>
public class ScriptableSingleton<T> : ScriptableObject where T : ScriptableSingleton<T>
{
    private static T instance;

    public static T GetSingleton()
    {
        if (instance == null)
        {
            instance = CreateInstance<T>();
        }
        return instance;
    }
}
