using System;
using System.Collections.Generic;
using Analytics;
using Belsavel.Core;

namespace Belsavel.JalneLio
{
    /// <summary>
    /// Hands out empty rows for the categories it has trackers for (null for any other category or
    /// data class) and sends filled rows to the analytics endpoint through their tracker.
    /// </summary>
    public class S8Logger : Singleton<S8Logger>
    {
        private readonly Dictionary<string, JalneLioTracker> _trackers = new Dictionary<string, JalneLioTracker>
        {
            { JalneLioIAPTracker.CAT_IAP, new JalneLioIAPTracker() },
            { LogPreAuthNotificationTracker.CAT_PRE_AUTH_NOTIFICATION, new LogPreAuthNotificationTracker() }
        };

        public T GetTrackDataWithCategory<T>(string category) where T : JalneLioTrackData
        {
            JalneLioTracker tracker;
            if (!_trackers.TryGetValue(category, out tracker) || !typeof(T).IsAssignableFrom(tracker.TrackDataClass))
            {
                return null;
            }
            T trackData = (T)Activator.CreateInstance(tracker.TrackDataClass);
            trackData.Category = category;
            return trackData;
        }

        public void Send(JalneLioTrackData trackData)
        {
            JalneLioTracker tracker = _trackers[trackData.Category];
            string trackId = tracker.UseExtendedTrackId ? trackData.Category + "." + TimeUtils.Now : trackData.Category;
            JalneLioEndpoint.Track(trackId, tracker.SchemaKeyArray, tracker.ConstructArrayWithTrackData(trackData));
        }
    }
}
