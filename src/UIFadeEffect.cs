using System.Collections;
using UnityEngine;

// Token: 0x02001361 RID: 4961
[RequireComponent(typeof(CanvasGroup))]
public class UIFadeEffect : MonoBehaviour
{
	// Token: 0x0600BDE1 RID: 48609 RVA: 0x0034FEE4 File Offset: 0x0034E0E4
	private void Awake()
	{
		this.cg = base.GetComponent<CanvasGroup>();
	}

	// Token: 0x17007151 RID: 29009
	// (get) Token: 0x0600BDE2 RID: 48610 RVA: 0x0034FEF3 File Offset: 0x0034E0F3
	public bool isAnimOver
	{
		get
		{
			return this.playThread == null;
		}
	}

	// Token: 0x0600BDE3 RID: 48611 RVA: 0x0034FF04 File Offset: 0x0034E104
	public void PlayAnim(bool bVisible, float time = 0.5f)
	{
		// A call made while a fade is running is dropped, not queued. isAnimOver tells when a new
		// one will be accepted.
		bool flag = this.playThread == null;
		if (flag)
		{
			this.playThread = base.StartCoroutine(this.SetVisibleAnim(bVisible, time));
		}
	}

	// Token: 0x0600BDE4 RID: 48612 RVA: 0x0034FF40 File Offset: 0x0034E140
	private IEnumerator SetVisibleAnim(bool bVisible, float time = 0.5f)
	{
		bool flag = this.cg;
		if (flag)
		{
			float alphaFrom = bVisible ? 0f : 1f;
			float alphaTo = bVisible ? 1f : 0f;
			// Example: time 0.5 gives 2 alpha per second. The final assignment pins the exact end
			// value after the last step overshoots.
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
		// One extra frame passes before playThread clears. This also happens without a
		// CanvasGroup.
		yield return 0;
		this.playThread = null;
		yield break;
	}

	// Token: 0x04AD7A RID: 44666
	private CanvasGroup cg;

	// Token: 0x04AD7B RID: 44667
	private bool isVisible;

	// Token: 0x04AD7C RID: 44668
	private Coroutine playThread;
}
