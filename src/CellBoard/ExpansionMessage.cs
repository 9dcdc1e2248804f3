using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// Game data of one expansion: its id, build time (seconds), unlock key, and its block on the
    /// expansion grid (ServerX, ServerZ; the starting restaurant is block 0,0).
    /// </summary>
    [Serializable, ProtoContract]
    public class ExpansionMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int expansionId;

        [ProtoMember(2)]
        public long maturity;

        [ProtoMember(3, Name = "expansionKey")]
        private string _expansionKey;

        [ProtoMember(4, Name = "serverX")]
        private int _serverX;

        [ProtoMember(5, Name = "serverZ")]
        private int _serverZ;

        public string ExpansionKey
        {
            get { return _expansionKey; }
        }

        public int ServerX
        {
            get { return _serverX; }
        }

        public int ServerZ
        {
            get { return _serverZ; }
        }
    }
}
