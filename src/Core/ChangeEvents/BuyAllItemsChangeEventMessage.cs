using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// Missing items bought with gems in one go: which items and how many, for which target item,
    /// and from which screen (the source).
    /// </summary>
    [Serializable, ProtoContract]
    public class BuyAllItemsChangeEventMessage : ProtobufMessage, IChangeEvent
    {
        [ProtoMember(1)]
        public ChangeEventMessage changeEventMessage;

        [ProtoMember(2)]
        public int source;

        [ProtoMember(3)]
        public List<int> itemIds = new List<int>();

        [ProtoMember(4)]
        public List<int> quantities = new List<int>();

        [ProtoMember(5)]
        public int targetItemId;

        public BuyAllItemsChangeEventMessage()
        {
        }

        public BuyAllItemsChangeEventMessage(int source)
        {
            changeEventMessage = new ChangeEventMessage();
            this.source = source;
        }

        public ChangeEventMessage ChangeEventMessage
        {
            get { return changeEventMessage; }
        }
    }
}
