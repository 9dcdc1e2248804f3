using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Social
{
    /// <summary>The social inbox the server answers a poll with (context key "News").</summary>
    [Serializable, ProtoContract]
    public class NewsMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public List<GiftMessage> gifts = new List<GiftMessage>();

        [ProtoMember(2)]
        public List<ReceivedRequestMessage> requests = new List<ReceivedRequestMessage>();
    }
}
