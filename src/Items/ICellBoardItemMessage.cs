using Belsavel.Currency;

namespace Belsavel.Items
{
    /// <summary>An item that can stand on the board, with its board data.</summary>
    public interface ICellBoardItemMessage : IItemMessage
    {
        CellBoardItemMessage CellBoardItem { get; }

        CurrencyManager.CurrencyType GetCurrencyType();
    }
}
