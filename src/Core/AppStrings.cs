/*
 * Looks up display strings by key. On the first lookup it loads the Strings text asset from
 * Resources and parses it as a JSON object mapping keys to format strings. If the asset is
 * missing, the table is empty and every key comes back unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// The game's text: format strings by key from Resources/Strings.json. An unknown key comes
    /// back as itself.
    /// </summary>
    public class AppStrings : Singleton<AppStrings>
    {
        private const string kStringsResource = "Strings";
        private Dictionary<string, string> _strings;

        public string StringForKey(string key, params object[] args)
        {
            if (_strings == null)
            {
                TextAsset asset = Resources.Load<TextAsset>(kStringsResource);
                _strings = asset == null ? new Dictionary<string, string>() : JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
            }
            string format;
            if (key == null || !_strings.TryGetValue(key, out format))
            {
                return key;
            }
            // Format runs only when arguments are given, so braces in a string are returned as
            // they are when there are none; "Hi {0}" with the argument 3 gives "Hi 3".
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
