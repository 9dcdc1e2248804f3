using System;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using ProtoBuf;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// The saved record of one board cell: its item, the craft on it and the build or craft time,
    /// and its square and rotation on the board. A record of its own (new placements) or the base
    /// part of an app record.
    /// </summary>
    [Serializable, ProtoContract]
    public class CellMessage : ProtobufMessage, ICellMessage
    {
        [ProtoMember(1)]
        public ulong cellId;

        [ProtoMember(2)]
        public int itemId;

        [ProtoMember(3)]
        public int craftId;

        [ProtoMember(4)]
        public int secondaryItemId;

        /// <summary>While building, the time the build ends; while crafting, the time the craft began.</summary>
        [ProtoMember(5)]
        public long startTime;

        [ProtoMember(6)]
        public bool isConstructable;

        [ProtoMember(7)]
        public int x;

        [ProtoMember(8)]
        public int z;

        /// <summary>Degrees about the up axis.</summary>
        [ProtoMember(9)]
        public int rotation;

        public CellMessage BaseCell
        {
            get { return this; }
        }

        public bool IsConstructable
        {
            get { return isConstructable; }
            set { isConstructable = value; }
        }

        public Vector3 Position
        {
            get { return new Vector3(x, 0f, z); }
        }

        /// <summary>Still needs its parts before it can be built.</summary>
        public bool IsUnderConstruction()
        {
            return isConstructable;
        }

        /// <summary>Parts given, build time still running.</summary>
        public bool IsBeingBuilt()
        {
            return !isConstructable && startTime > TimeUtils.Now;
        }

        /// <summary>Built and usable.</summary>
        public bool IsReady()
        {
            return !isConstructable && startTime <= TimeUtils.Now;
        }
    }
}
