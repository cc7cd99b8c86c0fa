/*
 * Lets the user pick a language from a centred scroll list. Awake reads all language keys, finds
 * the index of the current language, and hands that index with InitList to the scroll centre.
 * InitList clones the LanguageTitle template once per key into the list content and then destroys
 * the template. OK applies the language at the centred index, reloads every text and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISelectLanguage : IUIWidget
{
	private enum TAG_LIST
	{
		LanguageList = 0,
		BtnOK = 1,
		LanguageTitle = 2
	}

	private UIScrollRectCenter scrollCenter;

	private ScrollRect listView;

	private Transform textTemp;

	private int InitCenterIndex;

	public List<string> langs = new List<string>();

	private void Awake()
	{
		Install(typeof(TAG_LIST));
		listView = GetChildComponent<ScrollRect>(TAG_LIST.LanguageList.ToString());
		scrollCenter = GetChildComponent<UIScrollRectCenter>(TAG_LIST.LanguageList.ToString());
		textTemp = GetChildComponent<Transform>(TAG_LIST.LanguageTitle.ToString());
		// Moved out of the list content, so only the clones that InitList adds sit in it.
		textTemp.SetParent(base.transform);
		langs = MonoBehaviourSingleton<LangProxy>.GetSingleton().getAllKey();
		// IndexOf returns -1 if the current language is not among the keys.
		InitCenterIndex = langs.IndexOf(MonoBehaviourSingleton<LangProxy>.GetSingleton().currentLang);
		scrollCenter.Init(InitCenterIndex, InitList);
		AddButtonOnClick(TAG_LIST.BtnOK.ToString(), ApplyLanguage);
	}

	private void ApplyLanguage()
	{
		// The centred child index matches langs, because InitList adds one clone per key in the
		// same order.
		BaseObserver.GetSingleton<GameUser>().ChangeLanguage(langs[scrollCenter._curCenterChildIndex]);
		MonoBehaviourSingleton<UISystem>.GetSingleton().ReloadAllText();
		CloseSelf();
	}

	private void InitList()
	{
		if (textTemp && listView)
		{
			for (int i = 0; i < langs.Count; i++)
			{
				GameObject item = GameUIUtil.AddObjToParent(textTemp.gameObject, listView.content);
				if (item)
				{
					Text label = item.GetComponent<Text>();
					SetText(label, langs[i]);
				}
			}
		}
		Object.DestroyObject(textTemp.gameObject);
	}
}
