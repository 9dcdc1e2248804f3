/*
 * A protobuf-serialized store category slot. Field 1 wraps a shared CategorySlotMessage whose
 * category array lists category ids. Field 2 is an optional explicit list of item ids, which
 * AppCategorySlotList checks before category matching.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Market;

namespace Belsavel.Game
{
[ProtoContract, Serializable]
public class AppCategorySlotMessage : ProtobufMessage, ICategorySlotMessage
{
    [SerializeField]
    [ProtoMember(1, Name = "baseCategorySlot")]
    private CategorySlotMessage _baseCategorySlot;

    [ProtoMember(2)]
    public List<int> itemIds;

    public AppCategorySlotMessage() {}

    /// <summary>
    /// The argument goes to LoadByIndex, so it is used as a slot index key.
    /// </summary>
    public static AppCategorySlotMessage LoadById( int categoryId )
    {
        return AppCategorySlotList.Instance.LoadByIndex(categoryId);
    }

    public CategorySlotMessage BaseCategorySlot { get { return _baseCategorySlot; } }
    public int[] Category { get { return BaseCategorySlot.category; } }
}
}
