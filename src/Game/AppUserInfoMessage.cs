using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
    /// <summary>
    /// The player's account: the id support asks for.
    /// </summary>
    [Serializable, ProtoContract]
    public class AppUserInfoMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public string mobId;
    }
}
