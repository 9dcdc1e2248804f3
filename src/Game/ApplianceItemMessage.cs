/*
 * A protobuf appliance sub-message: a raw integer type exposed as the ApplianceType enum, a hidden
 * flag and a cook label key.
 */
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
[ProtoContract, Serializable]
public class ApplianceItemMessage : ProtobufMessage
{
    [ProtoMember(1, Name = "applianceType")]
    private int _applianceType;

    [ProtoMember(2)]
    public bool isHidden;

    [ProtoMember(3)]
    public string applianceCookLabelKey;

    public ApplianceItemMessage(){}

    public ApplianceType ApplianceType { get { return (ApplianceType)_applianceType; } }
}
}
