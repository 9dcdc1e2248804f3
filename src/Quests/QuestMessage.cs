using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Quests
{
    /// <summary>
    /// A quest of the game data: its dialogs, tasks and rewards; it starts at minLevel (a chain
    /// quest after the one before it) and expires duration seconds after it started (0: never).
    /// </summary>
    [Serializable, ProtoContract]
    public class QuestMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public string title;

        [ProtoMember(3)]
        public IntroViewMessage introView;

        [ProtoMember(4)]
        public ExpirationViewMessage expirationView;

        [ProtoMember(5)]
        public DetailsViewMessage detailsView;

        [ProtoMember(6)]
        public QuestTaskMessage[] tasks = new QuestTaskMessage[0];

        [ProtoMember(7)]
        public int rewardCash;

        [ProtoMember(8)]
        public int rewardExperience;

        [ProtoMember(9)]
        public int rewardItemId;

        [ProtoMember(10)]
        public int rewardItemQuantity;

        [ProtoMember(11)]
        public int rewardUnlockCraftId;

        [ProtoMember(12)]
        public int rewardUnlockExpansionId;

        [ProtoMember(13)]
        public int expirationRewardFavorCost;

        [ProtoMember(14)]
        public int minLevel;

        [ProtoMember(15)]
        public long duration;

        [ProtoMember(16)]
        public int priority;

        [ProtoMember(17)]
        public bool hidden;
    }
}
