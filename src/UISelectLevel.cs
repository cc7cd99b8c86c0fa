/*
 * Sets up the level selection screen. The dynamic scroll list is told how many levels LevelManager
 * holds, and the test button sends a SceneLoadArg for the MRTest scene.
 */
using System.Collections.Generic;
using Mosframe;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UISelectLevel : IUIWidget
{
	private enum TAG_LIST
	{
		Level1Btn = 0,
		Level2Btn = 1,
		LevelList = 2,
		btnTest = 3
	}

	public List<LevelInfo> Levels = new List<LevelInfo>();

	private void Awake()
	{
		Install(typeof(TAG_LIST));
		// Holds a reference to the LevelManager list itself, not a copy.
		Levels = MonoBehaviourSingleton<LevelManager>.GetSingleton().Levels;
		DynamicScrollView levelList = GetChildComponent<DynamicScrollView>(TAG_LIST.LevelList.ToString());
		levelList.totalItemCount = Levels.Count;
		AddButtonOnClick(TAG_LIST.btnTest.ToString(), delegate
		{
			new SceneLoadArg("MRTest").SendEvent(0);
		});
	}
}
