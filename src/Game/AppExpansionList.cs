/*
 * Expansion list typed to AppExpansionMessage entries, with no members of its own.
 */
using ProtoBuf;

using Belsavel.CellBoard;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    public class AppExpansionList : ExpansionList<AppExpansionMessage, AppExpansionList>
    {

    }
}
