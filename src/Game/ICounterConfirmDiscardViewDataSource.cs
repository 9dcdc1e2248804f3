namespace Belsavel.Game
{
    /// <summary>
    /// The dish a discard confirmation names.
    /// </summary>
    public interface ICounterConfirmDiscardViewDataSource
    {
        string ItemThumbnail { get; }
        string ItemName { get; }
        int ItemCount { get; }
    }
}
