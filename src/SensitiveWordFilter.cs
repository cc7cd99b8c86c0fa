/*
 * Loads a newline-separated word list and masks those words in text. LoadText lowercases each
 * non-empty line, groups lines by length and records the shortest and longest length.
 * CheckSenstiveWord splits the input at spaces, ASCII and full-width commas and periods. Tokens
 * holding CJK ideographs are scanned for every substring whose length lies in that range; other
 * tokens must match a listed word as a whole, ignoring case. Each match is replaced with asterisks
 * of the same length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Collections;

public class SensitiveWordFilter : MonoBehaviourSingleton<SensitiveWordFilter> {
	public static bool isInited = false;
	private Dictionary<int, List<string>> _sensitiveWords = new Dictionary<int, List<string>>();

	private int _minLength;
	private int _maxLength;

	public void Awake () {
		StartCoroutine (WaitLoading ());
	}

	private IEnumerator WaitLoading() {
		// Polls the asynchronous load once per frame, then hands the text to Loom.RunAsync for
		// parsing.
		var _request = GameUIUtil.getPrefebAsync ("Data/keyWords");

		while(!_request.IsDone())
		{
			yield return 0;
		}

		TextAsset _phaseString = _request.GetAsset<TextAsset>();
		string text = _phaseString.text;

		Loom.RunAsync (() => {
			LoadText(text);
		});
	}

	public void LoadText(string text)
	{
		// Windows line endings are normalised first, so a trailing "\r" does not change a word's
		// length or content.
		string all = text.Replace("\r\n", "\n");
		List<string> temp = new List<string>(all.Split('\n'));
		for(int i =0;i<temp.Count;i++)
		{
			int length = temp[i].Length;
			if(length > 0)
			{
				if(!_sensitiveWords.ContainsKey(length))
				{
					_sensitiveWords.Add(length, new List<string>());
				}
				_sensitiveWords[length].Add(temp[i].ToLower());
			}
		}
		List<int> list = _sensitiveWords.Keys.OrderBy(c => c).ToList();
		_minLength = list.First();
		_maxLength = list.Last();
		isInited = true;
	}

	public bool ContainChineseWord(string text)
	{
		char[] chars = text.ToCharArray();
		for (int i = 0;i<chars.Length;i++)
		{
			// Range 0x4E00–0x9FBB lies in the CJK Unified Ideographs block; one such character is
			// enough to use substring scanning.
			if (chars[i] >= 0x4E00 && chars[i] <= 0x9FBB) {
				return true;
			}
		}
		return false;
	}

	public bool ContainSenstiveWord(string srcText)
	{
		string dstText = string.Empty;
		return CheckSenstiveWord(srcText, out dstText);
	}

	public bool CheckSenstiveWord(string srcText, out string dstText)
	{
		dstText = string.Empty;
		bool found = false;
		if (srcText != null)
		{
			string temp = srcText;
			string text = temp.Replace(",", " ");
			text = text.Replace(".", " ");
			text = text.Replace("，", " ");
			text = text.Replace("。", " ");
			List<string> list = text.Split(' ').ToList<string>();
			foreach(string it in list)
			{
				if(ContainChineseWord(it))
				{
					List<string> check = new List<string>();
					for(int i=0;i<it.Length;i++)
					{
						// Lengths run from _minLength up to the shorter of the remaining
						// characters and _maxLength. For a 5-character token with lengths 2–4,
						// position 0 tries lengths 2, 3 and 4, and position 3 tries only length 2.
						for(int max = Mathf.Min(it.Length -i , _maxLength), j = _minLength; j <= max; j++)
						{
							string key = string.Empty;
							if(i+j > it.Length)
							{
								key = it.Substring(i, it.Length - i);
							}
							else
							{
								key = it.Substring(i, j);
							}
							// Repeated substrings are looked up once per token.
							if(!check.Contains(key))
							{
								check.Add(key);
								if(_sensitiveWords.ContainsKey(key.Length) && _sensitiveWords[key.Length].Contains(key))
								{
									found = true;
									string replacement = new string('*',key.Length);
									// Replace masks every occurrence of the match in the whole
									// output text, not just at this position.
									temp = temp.Replace(key,replacement);
								}
							}
						}
					}
				}
				else
				{
					// The token is lowercased only for the lookup; the original spelling is masked
					// in the output.
					if (_sensitiveWords.ContainsKey(it.Length) && _sensitiveWords[it.Length].Contains(it.ToLower()))
					{
						found = true;
						string replacement = new string('*',it.Length);
						temp = temp.Replace(it,replacement);
					}
				}
			}
			dstText = temp;
		}
		return found;
	}
}
