/*
 * Stores longs as invariant-culture strings and bools as 0 or 1 ints in PlayerPrefs, which itself
 * keeps only ints, floats and strings.
 */
using System.Globalization;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// PlayerPrefs for the types the engine's prefs do not keep: longs and bools.
    /// </summary>
    public static class PlayerPrefsX
    {
        public static long GetLong(string key, long defaultValue = 0)
        {
            long value;
            // A missing key or text that does not parse returns the default; for example, "abc"
            // gives defaultValue.
            return long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static void SetLong(string key, long value)
        {
            PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
