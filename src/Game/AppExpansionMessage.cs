using ProtoBuf;
using Belsavel.CellBoard;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    [ProtoContract]
    public class AppExpansionMessage : ProtobufMessage, IExpansionMessage
    {
        [ProtoMember(1, Name = "baseExpansion")]
        private ExpansionMessage _baseExpansion;

        /// <summary>
        /// A list of expansion ids which must be completed before this expansion is available for construction.
        /// </summary>
        [ProtoMember(2)]
        public int[] requiredExpansionIds;

        public ExpansionMessage BaseExpansion
        {
            get { return _baseExpansion; }
        }

    }
}
