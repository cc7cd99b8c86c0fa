using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using hawk;
using UnityEngine;

/// <summary>
/// General helpers: tagged log, hierarchy search, vector and time helpers.
/// </summary>
public class GameUtil
{
    public static void Log(string tag, string msg)
    {
        Debug.Log("[" + tag + "] " + msg);
    }

    public static void Log(string tag, string msg, bool show)
    {
        if (show)
        {
            Log(tag, msg);
        }
    }

    public static void LogWarning(string tag, string msg)
    {
        Debug.LogWarning("[" + tag + "] " + msg);
    }

    public static void LogError(string tag, string msg)
    {
        Debug.LogError("[" + tag + "] " + msg);
    }

    public static bool isDebugBuild()
    {
        return Debug.isDebugBuild;
    }

    /// <summary>
    /// Components of all descendants, inactive ones included, but not of t's own object:
    /// GameUIUtil.SetTransformTag recurses over the result.
    /// </summary>
    public static List<T> GetComponentsInChildren<T>(Transform t)
    {
        return t.GetComponentsInChildren<T>(true).Where(c => ((Component)(object)c).transform != t).ToList();
    }

    public static T GetComponentInChildren<T>(Transform t)
    {
        return GetComponentsInChildren<T>(t).FirstOrDefault();
    }

    /// <summary>
    /// Rotates source by angle degrees around the axis through point.
    /// </summary>
    public static Vector3 V3RotateAround(Vector3 source, Vector3 point, Vector3 axis, float angle)
    {
        return Quaternion.AngleAxis(angle, axis) * (source - point) + point;
    }

    /// <summary>
    /// Pointer position in screen pixels.
    /// </summary>
    public static Vector3 getMousePos()
    {
        return Input.mousePosition;
    }

    public static long currentMilliseconds()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public static string FormatTimeString(float time, string format)
    {
        return DateTime.MinValue.AddSeconds(Math.Max(0, time)).ToString(format);
    }

    /// <summary>
    /// hh:mm:ss, hours not wrapped at a day.
    /// </summary>
    public static string FormatTimeString(long seconds)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    /// <summary>
    /// mm:ss, minutes not wrapped at an hour.
    /// </summary>
    public static string GetTimeString(long seconds)
    {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// The TYPE_ constant of an item id: ids are numbered from their type, as 3001 is a TYPE_SKIN (3000).
    /// </summary>
    public static int GetItemType(int typeId)
    {
        return typeId / 1000 * 1000;
    }

    public static string getCurrencyName(int typeId)
    {
        GameConfigCurrency config = MonoBehaviourSingleton<GameConfig>.GetSingleton().getCurrency(typeId);
        return config == null ? string.Empty : MonoBehaviourSingleton<LangProxy>.GetSingleton().getText(config.name);
    }

    public static string generateSoundPath(GameConfigActorSound config)
    {
        return "UIAudios/" + config.file;
    }

    /// <summary>
    /// Deletes every file and folder inside path, keeping path itself.
    /// </summary>
    public static void DeleteFilesInPath(string path)
    {
        DirectoryInfo dir = new DirectoryInfo(path);
        if (!dir.Exists)
        {
            return;
        }
        foreach (FileInfo file in dir.GetFiles())
        {
            file.Delete();
        }
        foreach (DirectoryInfo sub in dir.GetDirectories())
        {
            sub.Delete(true);
        }
    }
}
