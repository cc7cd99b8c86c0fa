using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start class the Splash scene holds: brings up the event engine, its observers and the UI.
/// </summary>
public class AppMain : MonoBehaviour
{
    public static bool initFinish = false;

    // The asset-bundle version the build ships with.
    private const string ASSET_VERSION = "1";

    private void Awake()
    {
        initFinish = false;
        DontDestroyOnLoad(gameObject);
        ScriptableSingleton<GameEngine>.GetSingleton().RegisterPlugin<IGlobalPlugin>();
        BaseObserver.Registe<UIObserver>();
        BaseObserver.Registe<GlobalObserver>();
        BaseObserver.Registe<IAPObserver>();
        gameObject.AddComponent<IEventObserver>().SubscribeEvent(ActionEventDefine.EVENT_ID_SCENE_LOAD, OnSceneLoad);
        renrivel.NBAssetBundleManager.GetSingleton().PreprocessData(ASSET_VERSION);
        MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UILoading>(ResourceDef.UI_LOADING, string.Empty);
        initFinish = true;
        GameUtil.Log("AppMain", "init finished");
    }

    /// <summary>
    /// The scene-load event: closes the open screens, loads the scene, then tells that it is loaded.
    /// </summary>
    private bool OnSceneLoad(IEvent evt)
    {
        MonoBehaviourSingleton<UISystem>.GetSingleton().UnloadAllWidget();
        StartCoroutine(LoadScene((evt.Args as SceneLoadArg).sceneName));
        return true;
    }

    private IEnumerator LoadScene(string sceneName)
    {
        yield return SceneManager.LoadSceneAsync(sceneName);
        new SceneLoadFinishArg(sceneName).SendEvent();
    }

    private void OnDestroy()
    {
        initFinish = false;
    }

    /// <summary>
    /// Clears the editor's console; a player has none.
    /// </summary>
    public static void ClearConsole()
    {
    }
}
