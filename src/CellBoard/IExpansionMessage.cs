namespace Belsavel.CellBoard
{
    /// <summary>An expansion's game data; BaseExpansion is its framework part.</summary>
    public interface IExpansionMessage
    {
        ExpansionMessage BaseExpansion { get; }
    }
}
