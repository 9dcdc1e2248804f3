using System;
using System.Collections.Generic;

namespace Belsavel.JalneLio
{
    /// <summary>
    /// How a category's rows are sent: their data class, the column names, and the values of a row
    /// in column order; an extended track id adds the send time to the category.
    /// </summary>
    public abstract class JalneLioTracker
    {
        public abstract bool UseExtendedTrackId { get; }
        public abstract Type TrackDataClass { get; }
        public abstract List<string> SchemaKeyArray { get; }
        public abstract List<string> ConstructArrayWithTrackData(JalneLioTrackData trackData);
    }
}
