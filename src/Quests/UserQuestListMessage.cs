using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Quests
{
    /// <summary>The player's quests (context key "Quests"): those started, with their progress.</summary>
    [Serializable, ProtoContract]
    public class UserQuestListMessage : ProtobufMessage
    {
        public const string kContextKey = "Quests";

        [ProtoMember(1)]
        public List<UserQuestMessage> quests = new List<UserQuestMessage>();
    }
}
