using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x02001394 RID: 5012
public class GameSimpleBar : MonoBehaviour
{
	// Token: 0x17007222 RID: 29218
	// (get) Token: 0x0600BF43 RID: 48963 RVA: 0x0034FAA4 File Offset: 0x0034DCA4
	// (set) Token: 0x0600BF44 RID: 48964 RVA: 0x0034FABC File Offset: 0x0034DCBC
	public float total
	{
		get
		{
			return this._total;
		}
		// Zero is ignored, so the setter never makes the percent divide by zero. _total starts at
		// 1.
		set
		{
			bool flag = value != 0f;
			if (flag)
			{
				this._total = value;
			}
		}
	}

	// Token: 0x17007223 RID: 29219
	// (get) Token: 0x0600BF45 RID: 48965 RVA: 0x0034FAE0 File Offset: 0x0034DCE0
	// (set) Token: 0x0600BF46 RID: 48966 RVA: 0x0034FAF8 File Offset: 0x0034DCF8
	public float current
	{
		get
		{
			return this._current;
		}
		set
		{
			this._current = value;
		}
	}

	// Token: 0x0600BF47 RID: 48967 RVA: 0x0034FB02 File Offset: 0x0034DD02
	public float getPercent_0_1()
	{
		// Not clamped here: current above total gives more than 1.
		return this._current / this._total;
	}

	// Token: 0x0600BF48 RID: 48968 RVA: 0x0034FB11 File Offset: 0x0034DD11
	private void Awake()
	{
		this.bar = base.gameObject.GetComponent<Image>();
	}

	// Token: 0x0600BF49 RID: 48969 RVA: 0x0034FB25 File Offset: 0x0034DD25
	public IEnumerator PlayPercentAnim(float from, float to, float time, Action FinishCallBack = null)
	{
		this._current = from;
		float speed = (to - from) / time;
		// Only counts upward. If to is not above from, current jumps straight to to and the
		// callback fires at once.
		while (this._current < to)
		{
			this._current = Vector3.MoveTowards(new Vector3(this._current, this._current, this._current), new Vector3(to, to, to), Time.deltaTime * speed).x;
			yield return 0;
		}
		this._current = to;
		bool flag = FinishCallBack != null;
		if (flag)
		{
			FinishCallBack();
		}
		yield break;
	}

	// Token: 0x0600BF4A RID: 48970 RVA: 0x0034FB4F File Offset: 0x0034DD4F
	private void Update()
	{
		// The fill is refreshed every frame, so setting current or total is enough to move the
		// bar.
		this.bar.fillAmount = this.getPercent_0_1();
	}

	// Token: 0x04AE84 RID: 44676
	private float _current;

	// Token: 0x04AE85 RID: 44677
	private float _total = 1f;

	// Token: 0x04AE86 RID: 44678
	public Image bar;
}
