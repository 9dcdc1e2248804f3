/*
 * Read-only view of expansions; ExpansionList returns null for unknown ids.
 */
using System.Collections.Generic;

namespace Belsavel.CellBoard
{
    /// <summary>The game's expansions.</summary>
    public interface IExpansionList
    {
        IEnumerable<IExpansionMessage> AllExpansions { get; }

        IExpansionMessage GetExpansionById(int expansionId);
    }
}
