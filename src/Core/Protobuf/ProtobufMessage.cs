using System;

namespace Belsavel.Core.Protobuf
{
    /// <summary>Base of the protobuf data classes the server and the game data use.</summary>
    [Serializable]
    public class ProtobufMessage
    {
    }
}
