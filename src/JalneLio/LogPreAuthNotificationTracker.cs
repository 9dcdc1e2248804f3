/*
 * Defines the tracker for the pre-authorization notification category and its track data type,
 * turning each track data object into five string values in schema order.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;

namespace Belsavel.JalneLio {
    public class LogPreAuthNotificationTracker : JalneLioTracker {
        public const string CAT_PRE_AUTH_NOTIFICATION = "com.belsavel.prod.preauth";

        public override bool UseExtendedTrackId { get { return true; } }

        public override Type TrackDataClass {
            get {
                return typeof(LogPreAuthNotificationTrackData);
            }
        }
        
        /// <summary>
        /// A new list is built on each read; its key order must match the value order in
        /// ConstructArrayWithTrackData.
        /// </summary>
        public override List<string> SchemaKeyArray {
            get {
                List<string> keys = new List<string>();
                keys.Add("Game");
                keys.Add("ViewName");
                keys.Add("ChannelContext");
                keys.Add("Status");
                keys.Add("Level");
                return keys;
            }
        }

        public override List<string> ConstructArrayWithTrackData(JalneLioTrackData trackData) {
            // The cast throws InvalidCastException for any other track data type; null strings
            // become empty, and Level is written as its decimal text.
            LogPreAuthNotificationTrackData data = (LogPreAuthNotificationTrackData)trackData;
            List<string> values = new List<string>();
            values.Add(data.Game != null ? data.Game : string.Empty);
            values.Add(data.ViewName != null ? data.ViewName : string.Empty);
            values.Add(data.ChannelContext != null ? data.ChannelContext : string.Empty);
            values.Add(data.Status != null ? data.Status : string.Empty);
            values.Add(data.Level.ToString());
            return values;
        }
    }

    /// <summary>
    /// Filled in by AppPreAuthNotificationPromptHelper.LogTrackEvent before it calls Send.
    /// </summary>
    public class LogPreAuthNotificationTrackData : JalneLioTrackData {
        public string Game { get; set; }
        public string ViewName { get; set; }
        public string ChannelContext { get; set; }
        public string Status { get; set; }
        public int Level { get; set; }
    }

}
