/*
 * Protobuf message with four integer settings for notification scheduling: a start time, an end
 * time, a maximum notification count and a bucket step.
 */
using System;
using UnityEngine;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    [ProtoContract]
    [Serializable]
    public class AppNotificationScheduleMessage : ProtobufMessage
    {
        [ProtoMember(1)]
        public int startTime;
        [ProtoMember(2)]
        public int endTime;
        [ProtoMember(3)]
        public int maxNotifications;
        [ProtoMember(4)]
        public int bucketStep;
    }
}
