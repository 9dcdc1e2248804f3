using System;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Tutorials
{
    /// <summary>The game data of the tutorial (Resources/GameContext/TutorialList.json): its steps in order.</summary>
    [Serializable, ProtoContract]
    public class TutorialList : ProtobufMessage
    {
        public const string kContextKey = "TutorialList";

        [ProtoMember(1)]
        public TutorialStepMessage[] steps = new TutorialStepMessage[0];
    }
}
