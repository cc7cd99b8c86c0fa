/*
 * Starts loading the splash scene in the background at once but holds activation until the
 * AnimateEvent reports its animation finished and loading has reached 0.9, the point at which
 * Unity waits for activation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartSplash : MonoBehaviour
{
	private AsyncOperation async;

	private AnimateEvent animEvent;

	private bool isAnimFinish;

	private void Start()
	{
		async = SceneManager.LoadSceneAsync(ResourceDef.SCENE_SPLASH);
		async.allowSceneActivation = false;
		animEvent = GetComponent<AnimateEvent>();
		animEvent.onAnimateFinish = delegate
		{
			isAnimFinish = true;
		};
	}

	private void Update()
	{
		if (isAnimFinish && async.progress >= 0.9f && !async.allowSceneActivation)
		{
			isAnimFinish = false;
			async.allowSceneActivation = true;
		}
	}
}
