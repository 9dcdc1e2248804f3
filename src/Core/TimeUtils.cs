using System;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// Server time in epoch seconds, kept from the last sync and advanced with the engine's clock,
    /// and the time strings the views show.
    /// </summary>
    public static class TimeUtils
    {
        private static long s_serverTimeAtSync = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        private static float s_realtimeAtSync;

        public static long Now
        {
            get { return s_serverTimeAtSync + (long)(Time.realtimeSinceStartup - s_realtimeAtSync); }
        }

        /// <summary>Takes the server's clock (at login).</summary>
        public static void SyncServerTime(long serverNow)
        {
            s_serverTimeAtSync = serverNow;
            s_realtimeAtSync = Time.realtimeSinceStartup;
        }

        /// <summary>The largest unit or two: "45s", "3m 20s", "2h 5m", "1d 4h".</summary>
        public static string FormatShortTimeString(int seconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(Math.Max(0, seconds));
            if (t.TotalDays >= 1)
            {
                return (int)t.TotalDays + "d " + t.Hours + "h";
            }
            if (t.TotalHours >= 1)
            {
                return t.Hours + "h " + t.Minutes + "m";
            }
            if (t.TotalMinutes >= 1)
            {
                return t.Minutes + "m " + t.Seconds + "s";
            }
            return t.Seconds + "s";
        }

        /// <summary>Every unit spelled out: "1 hour 5 minutes 3 seconds".</summary>
        public static string FormatLongTimeString(int seconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(Math.Max(0, seconds));
            string result = Unit((int)t.TotalDays, "day") + Unit(t.Hours, "hour") + Unit(t.Minutes, "minute") + Unit(t.Seconds, "second");
            return result.Length == 0 ? "0 seconds" : result.TrimEnd();
        }

        private static string Unit(int value, string name)
        {
            return value == 0 ? "" : value + " " + name + (value == 1 ? "" : "s") + " ";
        }

        /// <summary>"HH:MM:SS", with "D:" in front when a day or more is left.</summary>
        public static string FormatTwoDigitDHMSString(long seconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(Math.Max(0, seconds));
            string hms = string.Format("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
            return t.TotalDays >= 1 ? string.Format("{0:00}:{1}", (int)t.TotalDays, hms) : hms;
        }
    }
}
