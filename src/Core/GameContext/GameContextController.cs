using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Belsavel.Core.GameContext
{
    /// <summary>
    /// The game context: the parts of the player's state the server hands over by key (at login and
    /// after), over the game data files in Resources/GameContext. Listeners hear each update.
    /// </summary>
    public static class GameContextController
    {
        private const string kDataFolder = "GameContext/";
        private static readonly Dictionary<string, object> s_context = new Dictionary<string, object>();
        private static readonly Dictionary<string, int> s_versions = new Dictionary<string, int>();
        private static int s_generation;

        public static event Action<Dictionary<string, object>> OnGameContextUpdated;

        /// <summary>Forgets what the server handed over (a new login).</summary>
        public static void Reset()
        {
            s_context.Clear();
            s_versions.Clear();
            s_generation++;
        }

        /// <summary>Takes the entries (key → message or JSON) and tells the listeners.</summary>
        public static void UpdateGameContext(Dictionary<string, object> entries)
        {
            foreach (KeyValuePair<string, object> entry in entries)
            {
                s_context[entry.Key] = entry.Value;
                int version;
                s_versions.TryGetValue(entry.Key, out version);
                s_versions[entry.Key] = version + 1;
            }
            if (OnGameContextUpdated != null)
            {
                OnGameContextUpdated(entries);
            }
        }

        /// <summary>Changes each time the key's entry is updated; models reload when it does.</summary>
        public static int Version(string key)
        {
            int version;
            s_versions.TryGetValue(key, out version);
            return s_generation * 100000 + version;
        }

        /// <summary>
        /// The entry for the key as a T: the server's entry when there is one, else the game data
        /// file; null when neither is there or the data does not read (logged as an error).
        /// </summary>
        public static T Load<T>(string key) where T : class
        {
            object entry;
            if (s_context.TryGetValue(key, out entry))
            {
                T typed = entry as T;
                if (typed != null)
                {
                    return typed;
                }
                JToken token = entry as JToken;
                if (token != null)
                {
                    return Convert<T>(key, () => token.ToObject<T>(ProtoContractResolver.Serializer));
                }
            }
            TextAsset asset = Resources.Load<TextAsset>(kDataFolder + key);
            if (asset == null)
            {
                return null;
            }
            return Convert<T>(key, () => JsonConvert.DeserializeObject<T>(asset.text, ProtoContractResolver.Settings));
        }

        private static T Convert<T>(string key, Func<T> read) where T : class
        {
            try
            {
                return read();
            }
            catch (JsonException e)
            {
                Debug.LogError("Game context " + key + " does not read: " + e.Message);
                return null;
            }
        }
    }
}
