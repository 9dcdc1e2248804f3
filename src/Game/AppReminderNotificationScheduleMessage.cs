/*
 * Protobuf message pairing a reminder elapsed value with the string key of its notification
 * message.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
	[ProtoContract]
    [Serializable]
	public class AppReminderNotificationScheduleMessage : ProtobufMessage
	{
		[ProtoMember (1)]
		public int reminderElapsed;
		
		[ProtoMember (2)]
		public string notificationMessageKey;
	}
}
