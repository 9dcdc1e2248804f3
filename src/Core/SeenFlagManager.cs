namespace Belsavel.Core
{
    public enum SeenFlagType
    {
        Item
    }

    /// <summary>
    /// Flags of what the player has seen, kept on the device by type and key.
    /// </summary>
    public static class SeenFlagManager
    {
        private static string PrefsKey(string key, SeenFlagType type)
        {
            return "Seen." + type + "." + key;
        }

        public static bool HasSeen(string key, SeenFlagType type)
        {
            return PlayerPrefsX.GetBool(PrefsKey(key, type));
        }

        public static void SetSeen(string key, SeenFlagType type)
        {
            PlayerPrefsX.SetBool(PrefsKey(key, type), true);
        }
    }
}
