/*
 * Sets an Image's fillAmount every frame to current divided by total. A coroutine can animate
 * current from one value to another and then run a callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameSimpleBar : MonoBehaviour
{
	public float total
	{
		get
		{
			return this._total;
		}
		set
		{
			// Zero is ignored, and _total starts at 1, so getPercent_0_1 never divides by zero.
			if (value != 0f)
			{
				this._total = value;
			}
		}
	}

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

	public float getPercent_0_1()
	{
		return this._current / this._total;
	}

	private void Awake()
	{
		this.bar = base.gameObject.GetComponent<Image>();
	}

	public IEnumerator PlayPercentAnim(float from, float to, float time, Action FinishCallBack = null)
	{
		this._current = from;
		// Speed is in units per second, so going from 0 to 1 over 2 seconds moves 0.5 × deltaTime
		// per frame. The loop runs only while current is below to, so when from is greater than
		// to, current jumps straight to to.
		float speed = (to - from) / time;
		while (this._current < to)
		{
			this._current = Vector3.MoveTowards(new Vector3(this._current, this._current, this._current), new Vector3(to, to, to), Time.deltaTime * speed).x;
			yield return 0;
		}
		this._current = to;
		if (FinishCallBack != null)
		{
			FinishCallBack();
		}
		yield break;
	}

	private void Update()
	{
		this.bar.fillAmount = this.getPercent_0_1();
	}

	private float _current;

	private float _total = 1f;

	public Image bar;
}
