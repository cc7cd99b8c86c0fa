/*
 * Drives the startup sequence behind the loading screen. waitGameUserInit runs the steps in order:
 * it waits for the word filter, logs the user in, reloads text, initialises config and waits for
 * the language data. It then checks for a data update, initialises ads unless the user has no ads,
 * and starts purchase initialisation with a ten-second cap. Finally it preloads prefabs and
 * materials and starts loading the main scene with activation held. Update releases the scene once
 * loading reaches 0.9 and at least three seconds have passed since Start, inside a fade that also
 * opens the main UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UILoading : IUIWidget
{
	private enum TAG_LIST
	{
		Text = 0
	}

	private string SceneName;

	private const float FIX_LOADING_TIME = 3f;

	private float loadingTime;

	private AsyncOperation async;

	/// <summary>
	/// Kept as a field so that each exit path of CheckUpdate can dispose it and set it to null.
	/// </summary>
	private WWW www;

	private bool isLoadingFinish;

	private void Awake()
	{
		Install(typeof(TAG_LIST));
		Show(TAG_LIST.Text.ToString(), bVisible: false);
	}

	private void Start()
	{
		StartCoroutine(waitGameUserInit());
		// Start time for the minimum FIX_LOADING_TIME display that Update checks.
		loadingTime = Time.time;
	}

	private IEnumerator waitGameUserInit()
	{
		yield return 0;
		// Getting the singleton creates it, and the next line waits until it reports itself
		// initialised.
		MonoBehaviourSingleton<SensitiveWordFilter>.GetSingleton();
		yield return new WaitUntil(() => SensitiveWordFilter.isInited);
		BaseObserver.GetSingleton<GameUser>().Login();
		MonoBehaviourSingleton<UISystem>.GetSingleton().ReloadAllText();
		// The text has stayed hidden since Awake, until the login and text reload above have run.
		Show(TAG_LIST.Text.ToString(), bVisible: true);
		yield return 0;
		MonoBehaviourSingleton<GameConfig>.GetSingleton().InitOthers();
		yield return new WaitUntil(() => LangProxy.isInited);
		yield return StartCoroutine(CheckUpdate());
		if (!BaseObserver.GetSingleton<GameUser>().HasNoAd())
		{
			MonoBehaviourSingleton<ADManager>.GetSingleton().Init();
			yield return new WaitUntil(() => MonoBehaviourSingleton<ADManager>.GetSingleton().isInitd);
		}
		ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(ActionEventDefine.CMD_INIT_PURCHASE));
		// Purchase initialisation gets at most about 10 seconds of frame time. The wait ends as
		// soon as the IAP observer reports initialised or the budget runs out, and loading
		// continues either way.
		float time = 10f;
		yield return new WaitUntil(delegate
		{
			if (!BaseObserver.GetSingleton<IAPObserver>().IsInitialized() && time > 0f)
			{
				time -= Time.deltaTime;
				return false;
			}
			return true;
		});
		StartCoroutine(StartLoadScene("Main"));
	}

	private IEnumerator CheckUpdate()
	{
		yield return 0;
		bool isNeedUpdate = false;
		// Debug builds skip the version check and keep the bundled data.
		if (!GameUtil.isDebugBuild())
		{
			// The DATA_SERVER environment variable, when set, replaces the default base URL.
			string baseUrl = Environment.GetEnvironmentVariable("DATA_SERVER") ?? "http://203.0.113.10:8000/versions/";
			string vnUrl = baseUrl + "/VN.txt";
			www = new WWW(vnUrl);
			yield return www;
			// A request error shows a dialog and ends the check without downloading anything, and
			// the startup sequence then continues.
			if (www.error != null)
			{
				GameUIUtil.showDialog(www.error, "LB_YES");
				www.Dispose();
				www = null;
				yield break;
			}
			if (!string.IsNullOrEmpty(www.text))
			{
				int result = 0;
				// The version file must hold a single integer; anything else shows an error dialog
				// and ends the check.
				if (!int.TryParse(www.text, out result))
				{
					GameUIUtil.showDialog("Version Number File is Error!", "LB_YES");
					www.Dispose();
					www = null;
					yield break;
				}
				// The return value of SetDataVersion decides whether the data bundle is
				// downloaded.
				isNeedUpdate = BaseObserver.GetSingleton<GameUser>().SetDataVersion(result);
				www.Dispose();
				www = null;
			}
			if (isNeedUpdate)
			{
				string dataUrl = baseUrl + BaseObserver.GetSingleton<GameUser>().DataVersion + "/data";
				// The data version doubles as the cache version, so a cached bundle is reused
				// until the version number changes.
				www = WWW.LoadFromCacheOrDownload(dataUrl, BaseObserver.GetSingleton<GameUser>().DataVersion);
				float startTime = Time.realtimeSinceStartup;
				// Waits at most 8 real-time seconds. On timeout the request is disposed and www
				// stays null, so the block below is skipped and the current data stays in use.
				while (!www.isDone)
				{
					if (Time.realtimeSinceStartup - startTime < 8f)
					{
						yield return 0;
						continue;
					}
					www.Dispose();
					www = null;
					break;
				}
				if (www != null)
				{
					if (www.error != null)
					{
						Debug.Log(www.error);
					}
					else
					{
						try
						{
							// GameConfig, Lang and keyWords are each loaded only if the bundle
							// contains them; a missing asset leaves that data as it was.
							AssetBundle assetBundle = www.assetBundle;
							if (assetBundle)
							{
								TextAsset configAsset = assetBundle.LoadAsset<TextAsset>("GameConfig");
								if (configAsset)
								{
									MonoBehaviourSingleton<GameConfig>.GetSingleton().LoadData(configAsset);
								}
								TextAsset langAsset = assetBundle.LoadAsset<TextAsset>("Lang");
								if (langAsset)
								{
									MonoBehaviourSingleton<LangProxy>.GetSingleton().LoadText(langAsset);
								}
								TextAsset keyWordsAsset = assetBundle.LoadAsset<TextAsset>("keyWords");
								if (keyWordsAsset)
								{
									MonoBehaviourSingleton<SensitiveWordFilter>.GetSingleton().LoadText(keyWordsAsset.text);
								}
								// Unloads the bundle together with every asset loaded from it,
								// after the loaders above have read them.
								assetBundle.Unload(unloadAllLoadedObjects: true);
							}
						}
						catch (Exception ex)
						{
							GameUtil.LogError("error", ex.StackTrace);
						}
					}
					www.Dispose();
					www = null;
				}
			}
		}
	}

	private IEnumerator StartLoadScene(string sceneName)
	{
		SceneName = sceneName;
		// Gathers the level menu assets, skin UI assets and level item prefabs, then appends each
		// CACHE_PREFAB path not already listed, so a cache path never duplicates an entry gathered
		// here.
		List<PrefabPoolManager.PrefabLoadInfo> assets = new List<PrefabPoolManager.PrefabLoadInfo>();
		foreach (LevelInfo level in MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels)
		{
			assets.Add(new PrefabPoolManager.PrefabLoadInfo(level.menuPrefab, true, false, false));
			assets.Add(new PrefabPoolManager.PrefabLoadInfo(level.menuItemBg, true, false, false));
			assets.Add(new PrefabPoolManager.PrefabLoadInfo(level.titleBg, true, false, false));
		}
		foreach (hawk.GameConfigSkin skin in GameConfig.getConfig().skins)
		{
			assets.Add(new PrefabPoolManager.PrefabLoadInfo(skin.imagePath, false, false, true));
			assets.Add(new PrefabPoolManager.PrefabLoadInfo(skin.uiFoundation, false, false, true));
			assets.Add(new PrefabPoolManager.PrefabLoadInfo(skin.uirolePath, false, false, true));
		}
		foreach (hawk.GameConfigLevelItem levelItem in GameConfig.getConfig().levelItems)
		{
			assets.Add(new PrefabPoolManager.PrefabLoadInfo(levelItem.prefab, true, false, false));
		}
		foreach (string path in ResourceDef.CACHE_PREFAB)
		{
			if (assets.Count((PrefabPoolManager.PrefabLoadInfo a) => a.path.Equals(path)) == 0)
			{
				assets.Add(new PrefabPoolManager.PrefabLoadInfo(path, true, false, true));
			}
		}
		yield return StartCoroutine(PrefabPoolManager.getInstance().GetPrefabAsync(assets.ToArray(), delegate
		{
		}));
		yield return StartCoroutine(PrefabPoolManager.getInstance().LoadMaterials(delegate
		{
		}));
		async = SceneManager.LoadSceneAsync(SceneName);
		// Activation is held here, and Update releases it inside the fade.
		async.allowSceneActivation = false;
	}

	private void OnDestroy()
	{
		StopAllCoroutines();
	}

	private void Update()
	{
		// Proceeds only once, when the scene has loaded to 0.9, has not been handled yet, and at
		// least 3 seconds have passed since Start.
		if (async == null || async.progress < 0.9f || isLoadingFinish || !(Time.time - loadingTime >= FIX_LOADING_TIME))
		{
			return;
		}
		isLoadingFinish = true;
		GameUIUtil.ExcuteActionWithFadeMask(delegate
		{
			float width = Screen.width;
			float height = Screen.height;
			// Caps the width at 720 while keeping the aspect ratio: 1080x1920 gives an aspect of
			// 1.777 and a scaled height of 1280, so the resolution becomes 720x1280. Screens 720
			// wide or narrower are left alone.
			float aspect = height / width;
			int maxWidth = 720;
			int scaledHeight = (int)(maxWidth * aspect);
			if (width > maxWidth && height > scaledHeight)
			{
				Screen.SetResolution(maxWidth, scaledHeight, fullscreen: true);
			}
			MonoBehaviourSingleton<UISystem>.GetSingleton().LoadWidget<UIMain>("UI/UI_Main", string.Empty);
			MonoBehaviourSingleton<ADManager>.GetSingleton().ShowADByEnv(AD_ENV.firstPage, delegate(bool isSuccess)
			{
				if (!isSuccess)
				{
					GameUIUtil.showDialog("LB_AD_PLAY_FAILD", "LB_YES");
				}
			});
			async.allowSceneActivation = true;
		}, UIActionWithFade.FADE_TYPE.BlackIn, UIActionWithFade.FADE_TYPE.BlackOut, 0.5f, 0.5f);
		CloseSelf();
	}
}
