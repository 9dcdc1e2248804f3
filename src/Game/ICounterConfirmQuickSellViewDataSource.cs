namespace Belsavel.Game
{
    /// <summary>
    /// The dish a sell confirmation names, what selling it earns and what it costs.
    /// </summary>
    public interface ICounterConfirmQuickSellViewDataSource : ICounterConfirmDiscardViewDataSource
    {
        int ItemRewardValue { get; }
        int ItemFavorCost { get; }
        int ItemSocialCost { get; }
    }
}
