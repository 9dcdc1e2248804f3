/*
 * Fills the game's tuning values once, in Awake, by populating this object's opted-in properties
 * from the JSON loaded for the "AppConstants" context key. A nested singleton does the same for
 * the "SharedConstants" key through the same private Load. EatingTimeValues turns a level-keyed
 * table into a lookup for any level.
 */
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core.GameContext;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Belsavel.Game
{
    /// <summary>
    /// The game's tuning values, read from Resources/GameContext/AppConstants.json when the
    /// instance is made.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class AppConstants : Singleton<AppConstants>
    {
        private const string kContextKey = "AppConstants";

        void Awake()
        {
            // The values are read only here; nothing in this class reloads them when the context
            // changes later.
            Load(this, kContextKey);
        }

        private static void Load(object target, string key)
        {
            // When the key yields nothing, every property keeps its default of 0, false or null,
            // so EatingTimeSchedule stays null.
            JObject values = GameContextController.Load<JObject>(key);
            if (values != null)
            {
                using (JsonReader reader = values.CreateReader())
                {
                    // Populate writes into the existing object instead of making a new one. With
                    // opt-in serialization only [JsonProperty] members are set, and JSON keys with
                    // no matching property are ignored. Json.NET can use the private setters
                    // because the properties carry [JsonProperty].
                    JsonSerializer.CreateDefault().Populate(reader, target);
                }
            }
        }

        [JsonProperty]
        public int AchievementDiscoverReciptCountOffset { get; private set; }

        [JsonProperty]
        public int AchievementExpansionCountOffset { get; private set; }

        [JsonProperty]
        public long AndroidAuthenticateElapse { get; private set; }

        [JsonProperty]
        public int DefaultCustomerArrivalProbablity { get; private set; }

        /// <summary>
        /// Null unless the loaded JSON has this key.
        /// </summary>
        [JsonProperty]
        public EatingTimeValues EatingTimeSchedule { get; private set; }

        [JsonProperty]
        public int ExpansionWallTileItemId { get; private set; }

        [JsonProperty]
        public int FacebookLoginDialogMinLevel { get; private set; }

        [JsonProperty]
        public long FreeFertilizeThreshold { get; private set; }

        [JsonProperty]
        public int GenericCounterItemId { get; private set; }

        [JsonProperty]
        public int HomeFavorButtonMinLevel { get; private set; }

        [JsonProperty]
        public bool IsFacebookSupported { get; private set; }

        [JsonProperty]
        public int LevelUpDialogMinLevel { get; private set; }

        [JsonProperty]
        public int LootCustomerEatingTime { get; private set; }

        [JsonProperty]
        public float MaxStorageCapacityBeforeDiscard { get; private set; }

        [JsonProperty]
        public string NotificationHeader { get; private set; }

        /// <summary>
        /// Json.NET fills this interface-typed property with a list it creates.
        /// </summary>
        [JsonProperty]
        public IEnumerable<int> NotificationSpecialCustomersIds { get; private set; }

        [JsonProperty]
        public int NumRewardedIngredient { get; private set; }

        [JsonProperty]
        public long OrderBoardDiscardSlotCooldown { get; private set; }

        [JsonProperty]
        public int OrderBoardSpeedupDiscardFavorCost { get; private set; }

        [JsonProperty]
        public int OrderBoardSpeedupSubmitFavorCost { get; private set; }

        [JsonProperty]
        public int[] PreAuthNotificationLevelSchedule { get; private set; }

        [JsonProperty]
        public int PreAuthNotificationMinLevel { get; private set; }

        [JsonProperty]
        public long PreAuthNotificationSurfaceElapsed { get; private set; }

        [JsonProperty]
        public float SocialGemToQickServeRatio { get; private set; }

        [JsonProperty]
        public int SocialPlatformAuthenticateMinLevel { get; private set; }

        [JsonProperty]
        public int SocialPointsCap { get; private set; }

        [JsonProperty]
        public int SocialPointsItemId { get; private set; }

        /// <summary>Eating time in seconds by player level: the value of the highest level at or below it.</summary>
        public class EatingTimeValues
        {
            /// <summary>
            /// Filled from a JSON object under the field's own name, since no name is given;
            /// Json.NET parses its keys as ints. Without that key it stays empty.
            /// </summary>
            [JsonProperty]
            private Dictionary<int, int> _seconds = new Dictionary<int, int>();

            public int GetCurrentValue(int level)
            {
                // Example: with entries 1→30, 5→60 and 10→90, level 7 keeps levels 1 and 5 and
                // returns 60, level 10 returns 90, and level 0 finds no level and returns 0.
                int[] levels = _seconds.Keys.Where(l => l <= level).ToArray();
                return levels.Length == 0 ? 0 : _seconds[levels.Max()];
            }
        }

        /// <summary>Values shared with the company's other games (Resources/GameContext/SharedConstants.json).</summary>
        [JsonObject(MemberSerialization.OptIn)]
        public class SharedConstants : Singleton<SharedConstants>
        {
            void Awake()
            {
                // Same rules as the outer Load: if the key yields nothing, HelpUrl stays null.
                Load(this, "SharedConstants");
            }

            [JsonProperty]
            public string HelpUrl { get; private set; }
        }
    }
}
