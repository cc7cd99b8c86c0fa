/*
 * Fades a CanvasGroup's alpha in or out over a given time using a coroutine. isAnimOver reports
 * whether a fade is still running.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIFadeEffect : MonoBehaviour
{
	private void Awake()
	{
		this.cg = base.GetComponent<CanvasGroup>();
	}

	public bool isAnimOver
	{
		get
		{
			return this.playThread == null;
		}
	}

	public void PlayAnim(bool bVisible, float time = 0.5f)
	{
		// A call made while a fade is running is ignored, not queued.
		if (this.playThread == null)
		{
			this.playThread = base.StartCoroutine(this.SetVisibleAnim(bVisible, time));
		}
	}

	private IEnumerator SetVisibleAnim(bool bVisible, float time = 0.5f)
	{
		if (this.cg)
		{
			float alphaFrom = bVisible ? 0f : 1f;
			float alphaTo = bVisible ? 1f : 0f;
			// Alpha changes by 1/time per second, up or down; time 0.5 moves it by 2 per second.
			// The final assignment removes any overshoot.
			float speed = (alphaTo - alphaFrom) / time;
			this.cg.alpha = alphaFrom;
			if (bVisible)
			{
				while (this.cg.alpha < alphaTo)
				{
					this.cg.alpha += speed * Time.deltaTime;
					yield return 0;
				}
			}
			else
			{
				while (this.cg.alpha > alphaTo)
				{
					this.cg.alpha += speed * Time.deltaTime;
					yield return 0;
				}
			}
			this.cg.alpha = alphaTo;
		}
		// Waits one more frame before clearing playThread, so isAnimOver turns true a frame after
		// alpha reaches its target.
		yield return 0;
		this.playThread = null;
		yield break;
	}

	private CanvasGroup cg;

	private bool isVisible;

	private Coroutine playThread;
}
