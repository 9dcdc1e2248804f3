using System;
using System.Collections.Generic;
using Belsavel.Core.Protobuf;
using ProtoBuf;

namespace Belsavel.Game
{
    /// <summary>
    /// A special customer that drops loot: its item and how often it comes, by player level.
    /// </summary>
    [Serializable, ProtoContract]
    public class LootCustomerMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int itemId;

        [ProtoMember(2)]
        public List<SpawnScheduleMessage> spawnSchedules = new List<SpawnScheduleMessage>();

        /// <summary>
        /// The schedule of the highest level at or below the given one; null when none applies.
        /// </summary>
        public SpawnScheduleMessage SpawnSchedule(int level)
        {
            SpawnScheduleMessage result = null;
            foreach (SpawnScheduleMessage schedule in spawnSchedules)
            {
                if (schedule.level <= level && (result == null || schedule.level > result.level))
                {
                    result = schedule;
                }
            }
            return result;
        }

        /// <summary>
        /// From the given level on: the seconds after a leave in which the customer may come back,
        /// and the arrival chance rising from min to max over that window.
        /// </summary>
        [Serializable, ProtoContract]
        public class SpawnScheduleMessage : ProtobufMessage
        {
            [ProtoMember(1)]
            public int level;

            [ProtoMember(2)]
            public long intervalMin;

            [ProtoMember(3)]
            public long intervalMax;

            [ProtoMember(4)]
            public int arrivalProbabilityMin;

            [ProtoMember(5)]
            public int arrivalProbabilityMax;
        }
    }
}
