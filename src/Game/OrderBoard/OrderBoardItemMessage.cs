/*
 * Protobuf and Unity serialized data for an order board's NPC and its locked-state texts, exposed
 * through read-only properties, plus file names built from the NPC thumbnail base name.
 */
using System;
using UnityEngine;
using Belsavel.Core.Protobuf;
using ProtoBuf;
using Belsavel.Items;

namespace Belsavel.Game.OrderBoard
{
	[ProtoContract]
    [Serializable]
	public class OrderBoardItemMessage : ProtobufMessage
	{
		#region Serialized Data
		
		/// <summary>
		/// Each private field carries SerializeField so Unity serializes it as well as protobuf,
		/// while the public property stays read-only.
		/// </summary>
		[ProtoMember (1, Name="npcThumbnail")]
		[SerializeField]
		private string _npcThumbnail;
		public string NpcThumbnail { get { return _npcThumbnail; } }

		[ProtoMember (2, Name="lockedMessageHeader")]
		[SerializeField]
		private string _lockedMessageHeader;
		public string LockedMessageHeader { get { return _lockedMessageHeader; } }

		[ProtoMember (3, Name="lockedMessageDescription")]
		[SerializeField]
		private string _lockedMessageDescription;
		public string LockedMessageDescription { get { return _lockedMessageDescription; } }

		[ProtoMember (4, Name="guideName")]
		[SerializeField]
		private string _guideName;
		public string GuideName { get { return _guideName; } }

		[ProtoMember (5, Name="guideJob")]
		[SerializeField]
		private string _guideJob;
		public string GuideJob { get { return _guideJob; } }

		#endregion
		
		#region Npc thumbnail file names
		
		/// <summary>
		/// Appends a suffix to the base name: "chef" gives "chef_thumb.png" here and
		/// "chef_full.png" below; a null base name yields just the suffix.
		/// </summary>
		public string NpcThumbFileName
		{
			get
			{
				return String.Format("{0}_thumb.png", NpcThumbnail);
			}
		}

		public string NpcFullFileName
		{
			get
			{
				return String.Format("{0}_full.png", NpcThumbnail);
			}
		}
		
		#endregion
	}
}
