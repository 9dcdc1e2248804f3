namespace Belsavel.CellBoard
{
    /// <summary>Hears just before and just after a cell's item is upgraded.</summary>
    public interface ICellBoardItemUpgradeDelegate
    {
        void CellItemWillUpgrade(Cell cell);

        void CellItemUpgraded(Cell cell);
    }
}
