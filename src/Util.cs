/*
 * Static helpers for Unix-time conversion, countdown text, digit checks, random codes and logging.
 */
using System;
using System.Text;
using UnityEngine;

public static class Util
{
    /// <summary>
    /// The epoch is fixed in UTC, so both conversions go through universal time and do not depend
    /// on the device's zone.
    /// </summary>
    private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    private static System.Random random = new System.Random();

    /// <summary>
    /// A Unix time in seconds, given as text, as local time.
    /// </summary>
    public static DateTime GetTime(string timeStamp)
    {
        // long.Parse throws on null, empty or non-digit text.
        return epoch.AddSeconds(long.Parse(timeStamp)).ToLocalTime();
    }

    /// <summary>
    /// Seconds since 1970 of a local time.
    /// </summary>
    public static int ConvertDateTimeInt(DateTime time)
    {
        return (int)(time.ToUniversalTime() - epoch).TotalSeconds;
    }

    /// <summary>
    /// "d天hh:mm:ss" style countdown.
    /// </summary>
    public static string ConvertSecondsToDaysString(int seconds)
    {
        TimeSpan t = TimeSpan.FromSeconds(Math.Max(seconds, 0));
        // Example: 90061 seconds gives 1 day and a remainder of 3661, so the text is 1, the day
        // word and 01:01:01. A negative count gives 0 days and 00:00:00.
        return t.Days + OTManager.Get("text_day") + ConvertSecondsToString(seconds - t.Days * 86400);
    }

    /// <summary>
    /// "hh:mm:ss" countdown.
    /// </summary>
    public static string ConvertSecondsToString(int seconds)
    {
        seconds = Math.Max(seconds, 0);
        // Hours do not wrap at 24: 90061 seconds gives 25:01:01.
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public static bool isNumber(string text)
    {
        if (string.IsNullOrEmpty(text))
            return false;
        foreach (char c in text)
        {
            // Only ASCII digits pass, so a sign, a decimal point or a space makes it false.
            if (c < '0' || c > '9')
                return false;
        }
        return true;
    }

    /// <summary>
    /// Random letters and digits.
    /// </summary>
    public static string GetRandStr(int len)
    {
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        StringBuilder sb = new StringBuilder();
        // A len of 0 or less returns an empty string.
        for (int i = 0; i < len; i++)
            sb.Append(chars[random.Next(chars.Length)]);
        return sb.ToString();
    }

    public static void Log(string str)
    {
        Debug.Log(str);
    }

    public static void DumpObject(SpObject obj)
    {
        Debug.Log(obj.ToString());
    }
}
