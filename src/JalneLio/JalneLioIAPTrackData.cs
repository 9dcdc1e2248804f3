namespace Belsavel.JalneLio
{
    /// <summary>A gem-purchase row: the screen that sent the player to the store and its target item.</summary>
    public class JalneLioIAPTrackData : JalneLioTrackData
    {
        public string ViewDetail { get; set; }
        public int TargetItemId { get; set; }
    }
}
