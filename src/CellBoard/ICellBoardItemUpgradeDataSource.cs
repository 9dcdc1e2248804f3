namespace Belsavel.CellBoard
{
    /// <summary>Says whether a cell's item may be upgraded now, and into which item.</summary>
    public interface ICellBoardItemUpgradeDataSource
    {
        bool CanUpgrade(Cell cell);

        int UpgradedItemId(Cell cell);
    }
}
