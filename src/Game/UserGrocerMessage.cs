/*
 * Per-grocer protobuf dictionary mapping each ingredient id to its saved UserGrocerItemMessage.
 */
using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
    [ProtoContractTemplate(false)]
    [Serializable]
    public class UserGrocerMessage : ProtobufDictionary<int, UserGrocerItemMessage>
    {
        public UserGrocerMessage()
        {
        }
    }
}
