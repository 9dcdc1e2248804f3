/*
 * Quest game data loaded under kContextKey: the quests and the chains that order them, both empty
 * arrays by default so absent fields still iterate.
 */
using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Quests
{
    /// <summary>The game data of the quests (Resources/GameContext/QuestList.json).</summary>
    [Serializable, ProtoContract]
    public class QuestList : ProtobufMessage
    {
        public const string kContextKey = "QuestList";

        [ProtoMember(1)]
        public QuestMessage[] quests = new QuestMessage[0];

        [ProtoMember(2)]
        public QuestChainMessage[] chains = new QuestChainMessage[0];
    }
}
