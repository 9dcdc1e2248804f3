// Stand-in for the JalneLio analytics endpoint: records each track row it is sent. Not the service.
using System.Collections.Generic;

namespace Analytics
{
    public static class JalneLioEndpoint
    {
        public class SentTrack
        {
            public string TrackId;
            public List<string> Keys;
            public List<string> Values;
        }

        public static readonly List<SentTrack> Sent = new List<SentTrack>();

        public static bool Track(string trackId, List<string> keys, List<string> values)
        {
            Sent.Add(new SentTrack { TrackId = trackId, Keys = keys, Values = values });
            return true;
        }
    }
}
