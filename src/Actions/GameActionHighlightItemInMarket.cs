using Belsavel.Game;

namespace Belsavel.Actions
{
    /// <summary>Opens the shop at the item with an arrow on it (the "highLightItemInMarket" quest action).</summary>
    public class GameActionHighlightItemInMarket
    {
        private readonly int _itemId;

        public GameActionHighlightItemInMarket(int itemId)
        {
            _itemId = itemId;
        }

        public void Execute()
        {
            HighLightItemInMarketAction action = new HighLightItemInMarketAction();
            action.Perform(new[] { action.GetCommand(), _itemId.ToString() });
        }
    }
}
