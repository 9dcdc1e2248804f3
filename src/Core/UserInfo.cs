/*
 * Keeps the player record from the game context together with device-stored settings. The record
 * is cached in a field and reloaded only when the context's version number for its key changes.
 * The level, wallet and item properties read and write that cached object directly. The three
 * settings go through PlayerPrefsX instead, so they are stored on the device and are not part of
 * the record.
 */
using System.Collections.Generic;
using Belsavel.Core.GameContext;
using Newtonsoft.Json;
using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// The player's own state: level, experience, wallet and unlocked items from the saved state
    /// (context key "UserInfo"), and the sound and notification settings kept on the device.
    /// </summary>
    public class UserInfo : Singleton<UserInfo>
    {
        private const string kMusicKey = "MusicSoundEnabled";
        private const string kEffectsKey = "EffectsSoundEnabled";
        private const string kNotificationsKey = "AllLocalNotificationEnabled";

        private UserInfoMessage _data;
        /// <summary>
        /// -1 makes the first read of Data load the record, unless the context itself reports -1
        /// for the key.
        /// </summary>
        private int _version = -1;

        private UserInfoMessage Data
        {
            get
            {
                // After a version change the object is replaced, so edits made through the setters
                // to the previous object are no longer seen.
                if (_version != GameContextController.Version(UserInfoMessage.kContextKey))
                {
                    _version = GameContextController.Version(UserInfoMessage.kContextKey);
                    // With no stored record a fresh one is used, with level 1, zero balances and
                    // no unlocked items.
                    _data = GameContextController.Load<UserInfoMessage>(UserInfoMessage.kContextKey) ?? new UserInfoMessage();
                }
                return _data;
            }
        }

        public int Level
        {
            get { return Data.level; }
            set { Data.level = value; }
        }

        public int Experience
        {
            get { return Data.experience; }
            set { Data.experience = value; }
        }

        public int Cash
        {
            get { return Data.cash; }
            set { Data.cash = value; }
        }

        public int FavorAmount
        {
            get { return Data.favorAmount; }
            set { Data.favorAmount = value; }
        }

        public int Food
        {
            get { return Data.food; }
            set { Data.food = value; }
        }

        public bool HasUnlockedItem(string key)
        {
            // List lookup with ordinal string equality, so keys differing only in case count as
            // different items.
            return Data.unlockedItems.Contains(key);
        }

        public void UnlockItem(string key)
        {
            // The check keeps each key at most once in the list.
            if (!HasUnlockedItem(key))
            {
                Data.unlockedItems.Add(key);
            }
        }

        public bool MusicSoundEnabled
        {
            // A setting never saved reads as true, so sound and notifications start switched on.
            get { return PlayerPrefsX.GetBool(kMusicKey, true); }
            set { PlayerPrefsX.SetBool(kMusicKey, value); }
        }

        public bool EffectsSoundEnabled
        {
            get { return PlayerPrefsX.GetBool(kEffectsKey, true); }
            set { PlayerPrefsX.SetBool(kEffectsKey, value); }
        }

        public bool AllLocalNotificationEnabled
        {
            get { return PlayerPrefsX.GetBool(kNotificationsKey, true); }
            set { PlayerPrefsX.SetBool(kNotificationsKey, value); }
        }
    }

    /// <summary>The saved player record the server hands over at login.</summary>
    public class UserInfoMessage
    {
        public const string kContextKey = "UserInfo";

        public int level = 1;
        public int experience;
        public int cash;
        public int favorAmount;
        public int food;
        public List<string> unlockedItems = new List<string>();
    }
}
