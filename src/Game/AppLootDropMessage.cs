/*
 * A protobuf wrapper that holds one BaseLootDropMessage in field 1 and passes ordering, validity
 * and reward lookup to it, so drops sort by the base drop's order.
 */
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Loot;

namespace Belsavel.Game
{

[ProtoContract, Serializable]
public class AppLootDropMessage : ProtobufMessage, IComparable, ILootDropMessage
{

    [ProtoMember(1)]
    public BaseLootDropMessage baseLootDrop;

    public AppLootDropMessage() {}

    /// <summary>
    /// obj must be an AppLootDropMessage, or the cast throws.
    /// </summary>
    public int CompareTo(object obj)
    {
        AppLootDropMessage item = (AppLootDropMessage)obj;
        return baseLootDrop.CompareTo(item.baseLootDrop);
    }

    public bool IsValid()
    {
        return baseLootDrop.IsValid();
    }

    public ILootDropRewardMessage GetLootDropReward()
    {
        return baseLootDrop.GetLootDropReward();
    }

    public BaseLootDropMessage BaseLootDrop()
    {
        return baseLootDrop;
    }

}

}
