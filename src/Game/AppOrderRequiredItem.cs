/*
 * Wraps one order item requirement message for display. It reads the item's name and thumbnail
 * from CellBoardItemList, and at construction it finds the first non-favor item among the
 * appliances that craft the item.
 */
using System;
using Belsavel.OrderBoard;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Game
{
	public class AppOrderRequiredItem
	{
		SingleOrderItemRequirementMessage _message;
		/// <summary>
		/// Stays at its default 0 when the item has no craft source appliances; the source
		/// properties then return String.Empty unless the list holds that id.
		/// </summary>
		int _sourceItemId;

		public AppOrderRequiredItem(SingleOrderItemRequirementMessage message)
		{
			_message = message;
			AppItemMessage[] sourceItems = AppCraftMessageUtil.GetCraftSourceApplianceItems(_message.itemId);
			if (sourceItems == null)
			{
				return;
			}

			AppItemMessage sourceItem = AppCraftMessageUtil.GetFirstNonFavorItem(sourceItems);
			_sourceItemId = sourceItem.ItemId;
		}

		/// <summary>
		/// Unlike the source properties, Name and Thumbnail index the list directly, with no
		/// ContainsKey check.
		/// </summary>
		public string Thumbnail { get { return CellBoardItemList.Instance[_message.itemId].CellBoardItem.thumbnail; } }
		public string Name { get { return CellBoardItemList.Instance[_message.itemId].BaseItem.name; } }
		public int RequiredCount { get { return _message.requiredCount; } }

		public int FulfilledCount
		{
			get
			{
				return _message.fulfilledCount;
			}
			set
			{
				_message.fulfilledCount = value;
			}
		}

		public int ItemId { get { return _message.itemId; } }

		public string SourceItemName
		{
			get
			{
				if (!CellBoardItemList.Instance.ContainsKey(_sourceItemId))
				{
					return String.Empty;
				}

				return CellBoardItemList.Instance.LoadById(_sourceItemId).BaseItem.name;
			}
		}

		public string SourceItemThumbnail
		{
			get
			{
				if (!CellBoardItemList.Instance.ContainsKey(_sourceItemId))
				{
					return String.Empty;
				}

				return CellBoardItemList.Instance.LoadById(_sourceItemId).CellBoardItem.thumbnail;
			}
		}
	}
}
