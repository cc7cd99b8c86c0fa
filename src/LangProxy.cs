using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The language table: a header row "key, language names...", then one key a line with its text in
/// each language, tab separated. Text in a language lacking the key, or for no key, is returned as is.
/// </summary>
public class LangProxy : MonoBehaviourSingleton<LangProxy>
{
    public static bool isInited = false;

    public string currentLang = "english";

    private List<string> langs = new List<string>();

    private Dictionary<string, string[]> texts = new Dictionary<string, string[]>();

    public void LoadText(TextAsset text)
    {
        langs.Clear();
        texts.Clear();
        string[] lines = text.text.Replace("\r", string.Empty).Split('\n');
        langs.AddRange(lines[0].Split('\t'));
        langs.RemoveAt(0);
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            if (cells[0].Length > 0)
            {
                texts[cells[0]] = cells;
            }
        }
        // A saved language missing from the table falls back to the first one.
        if (!langs.Contains(currentLang))
        {
            currentLang = langs[0];
        }
        isInited = true;
    }

    public List<string> getAllKey()
    {
        return new List<string>(langs);
    }

    public bool IsLangKey(string key)
    {
        return key != null && texts.ContainsKey(key);
    }

    /// <summary>
    /// args are name/value pairs: getText(key, "p", 5) fills "{p}" in the text with 5.
    /// </summary>
    public string getText(string key, params object[] args)
    {
        string[] cells;
        int column = langs.IndexOf(currentLang) + 1;
        string text = key;
        if (key != null && texts.TryGetValue(key, out cells) && column > 0 && column < cells.Length)
        {
            text = cells[column];
        }
        if (text != null && args != null)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                text = text.Replace("{" + args[i] + "}", System.Convert.ToString(args[i + 1]));
            }
        }
        return text;
    }
}
