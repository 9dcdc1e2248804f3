/*
 * A protobuf part sub-message holding a single integer, partSourceItemId, read-only. An item has
 * this role when its PartItem is non-null.
 */
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
[ProtoContract, Serializable]
public class PartItemMessage : ProtobufMessage
{

    [SerializeField]
    [ProtoMember(1, Name = "partSourceItemId")]
    private int _partSourceItemId;

    public PartItemMessage() {}


    public int PartSourceItemId { get { return _partSourceItemId; } }
}
}
