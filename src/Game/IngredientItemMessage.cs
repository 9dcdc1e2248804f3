/*
 * A protobuf ingredient sub-message: a bitmask of grocer types, plus build maturity and fertilize
 * cost. AppItemMessage.IsIngredientForGrocer ANDs the mask with a grocer type, so one ingredient
 * can match several grocers.
 */
using UnityEngine;
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
[ProtoContract, Serializable]
public class IngredientItemMessage : ProtobufMessage
{
    [SerializeField]
    [ProtoMember(1, Name = "ingredientTypeMask")]
    private int _ingredientTypeMask;

    [ProtoMember(2, Name = "buildMaturity")]
    [SerializeField]
    private int _buildMaturity;

    [ProtoMember(3, Name = "buildFertilizeCost")]
    [SerializeField]
    private int _buildFertilizeCost;

    public IngredientItemMessage() {}

    public int IngredientTypeMask { get { return _ingredientTypeMask; } }
    public int BuildMaturity { get { return _buildMaturity; } }
    public int BuildFertilizeCost { get { return _buildFertilizeCost; } }
}
}
