namespace Belsavel.JalneLio
{
    /// <summary>One analytics row of a category, filled in by the caller and sent once with Send().</summary>
    public class JalneLioTrackData
    {
        public string Category { get; internal set; }

        public void Send()
        {
            S8Logger.Instance.Send(this);
        }
    }
}
