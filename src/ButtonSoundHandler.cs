/*
 * Sets up button click sounds: on Start, each listed child is found by name under this transform,
 * and if it has a Button, a listener is added that plays the given sound key through
 * UISoundHandler.
 */
using System;
using UnityEngine;

[Serializable]
public class MapButtonNameToSoundKey
{
	public string	buttonName;
	public  string soundKey;
}

//基础按键UI控制器（基础音效）
public class ButtonSoundHandler : MonoBehaviour {
	public MapButtonNameToSoundKey[] OnClickHandleList;
	public const string COMMON_BUTTON_CLICK_SOUND_KEY = "OnButtonClickCommon";
	public void Start()
	{
		LaterSignSound();
	}

	public void LaterSignSound()
	{
		foreach(MapButtonNameToSoundKey btn in OnClickHandleList)
		{
			Transform child = transform.Find(btn.buttonName);
			if(child != null)
			{
				UnityEngine.UI.Button child_btn =child.gameObject.GetComponent<UnityEngine.UI.Button>();
				if(child_btn != null)
				{
					// An empty key falls back to the common click sound. The local copy gives each
					// lambda its own key.
					string key = btn.soundKey.Equals(string.Empty) ? COMMON_BUTTON_CLICK_SOUND_KEY : btn.soundKey;
					child_btn.onClick.AddListener(()=>MonoBehaviourSingleton<UISoundHandler>.GetSingleton().playSound(key));
				}
			}
		}
	}
}
