/*
 * Two string helpers: one joins an int array into comma-separated text, the other parses an
 * HTML-style colour string.
 */
using System.Linq;
using System.Text;
using UnityEngine;

public class StringUtil
{
    public static string CombineIntArray(ref int[] dataArray)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < dataArray.Length; i++)
        {
            int value = dataArray[i];
            // A comma is added before every element except the first. An empty array gives an
            // empty string.
            if (builder.Length != 0)
            {
                builder.Append(",");
            }
            builder.Append(value.ToString());
        }

        return builder.ToString();

    }

    public static Color PhaseColorString(string colorStr)
    {
        var color = Color.white;
        if (ColorUtility.TryParseHtmlString(colorStr, out color))
        {
            return color;
        }
        else
        {
            // When parsing fails the result is transparent Color.clear, not the white set above.
            return Color.clear;
        }

    }
}
