/*
 * Protobuf record of one player expansion: its id, the time its build matures and its state.
 * Maturity is not stored; it is worked out on each read from TimeUtils.Now. Completion is the
 * stored state.
 */
using System;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.CellBoard
{
    /// <summary>The player's record of one expansion: when its build matures and where it stands.</summary>
    [Serializable, ProtoContract]
    public class UserExpansionMessage : ProtobufMessage
    {
        public enum UserExpansionState
        {
            NeedClick,
            Complete
        }

        [ProtoMember(1)]
        public int expansionId;

        [ProtoMember(2)]
        public long matureTime;

        /// <summary>
        /// Private field saved under the name expansionState as field 3; a new record starts at
        /// NeedClick, the enum's first value.
        /// </summary>
        [ProtoMember(3, Name = "expansionState")]
        private UserExpansionState _expansionState;

        public UserExpansionMessage()
        {
        }

        public UserExpansionMessage(int expansionId, long matureTime)
        {
            this.expansionId = expansionId;
            this.matureTime = matureTime;
        }

        public UserExpansionState ExpansionState
        {
            get { return _expansionState; }
            set { _expansionState = value; }
        }

        public bool IsMature
        {
            // Mature from the moment Now reaches matureTime: with matureTime 100, it is mature at
            // Now 100 but not at 99.
            get { return TimeUtils.Now >= matureTime; }
        }

        public bool IsComplete
        {
            get { return _expansionState == UserExpansionState.Complete; }
        }
    }
}
