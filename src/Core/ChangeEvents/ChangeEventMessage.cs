using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// What every change event carries: when it happened (server seconds) and its sequence number.
    /// </summary>
    [Serializable, ProtoContract]
    public class ChangeEventMessage : ProtobufMessage
    {
        private static int s_nextVersion = 1;

        [ProtoMember(1)]
        public long time;

        [ProtoMember(2)]
        public int version;

        public ChangeEventMessage()
        {
            time = TimeUtils.Now;
            version = s_nextVersion++;
        }
    }
}
