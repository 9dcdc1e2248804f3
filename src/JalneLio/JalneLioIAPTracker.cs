/*
 * Describes how gem-purchase rows are sent: each is made as JalneLioIAPTrackData and tracked under
 * the bare category without the send time, with two columns filled in the same order as their
 * names.
 */
using System;
using System.Collections.Generic;

namespace Belsavel.JalneLio
{
    /// <summary>Tracker of the gem-purchase rows ("com.belsavel.prod.iapv2").</summary>
    public class JalneLioIAPTracker : JalneLioTracker
    {
        public const string CAT_IAP = "com.belsavel.prod.iapv2";

        public override bool UseExtendedTrackId { get { return false; } }

        public override Type TrackDataClass { get { return typeof(JalneLioIAPTrackData); } }

        public override List<string> SchemaKeyArray
        {
            get { return new List<string> { "ViewDetail", "TargetItemId" }; }
        }

        public override List<string> ConstructArrayWithTrackData(JalneLioTrackData trackData)
        {
            JalneLioIAPTrackData data = (JalneLioIAPTrackData)trackData;
            // A null ViewDetail becomes an empty string, so each column still gets a value.
            return new List<string> { data.ViewDetail ?? string.Empty, data.TargetItemId.ToString() };
        }
    }
}
