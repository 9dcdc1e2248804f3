namespace Belsavel.CellBoard
{
    /// <summary>A board cell record; BaseCell is its framework part.</summary>
    public interface ICellMessage
    {
        CellMessage BaseCell { get; }
    }
}
