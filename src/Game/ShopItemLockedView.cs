/*
 * Fills the locked-item dialog's texts and image from the item message and routes its close button
 * back to the controller. It handles two cases: the player's level is below the item's MinLevel,
 * or the item has already reached its placement limit for the current level.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
	public class ShopItemLockedView : MonoBehaviour, IConfigurable<ShopItemLockedViewConfig>
	{
		[SerializeField]
		private FontController _itemNameHeader;
		[SerializeField]
		private FontController _itemDescription;
		[SerializeField]
		private FontController _unlockLevel;
		[SerializeField]
		private Image _lockedItemImage;
		private ShopItemLockedViewController _controller;

		public void Configure(ShopItemLockedViewConfig config)
		{
			this._controller = config.controller;
			var message = config.itemMessage;
			// A null message leaves every field unchanged.
			if (message != null)
			{
				_itemNameHeader.text = message.BaseItem.name;
				_lockedItemImage.AsyncLoadSprite(message.CellBoardItem.thumbnail);

				// The level requirement is checked before the placement limit. If neither applies,
				// the description and level labels keep their previous text.
				if (message.MinLevel > Singleton<UserInfo>.Instance.Level)
				{
					_itemDescription.text = String.Format(AppSharedStrings.ItemLockedMessageFormat, message.BaseItem.name, message.MinLevel);
					_unlockLevel.text = String.Format(AppSharedStrings.ItemLockedLevelString, message.MinLevel);
				}
				else if (message.PlacedMaxNumberForLevel())
				{
					int nextLevel = message.NextLevelForLimitChange();
					// Int32.MaxValue counts as having no next level, so the max-level strings are
					// shown instead of a level number.
					if (nextLevel < Int32.MaxValue)
					{
						_itemDescription.text = String.Format(AppSharedStrings.ItemLimitMessageFormat, message.BaseItem.name, nextLevel);
						_unlockLevel.text = String.Format(AppSharedStrings.ItemLockedLevelString, nextLevel);
					}
					else
					{
						_itemDescription.text = String.Format(AppSharedStrings.ItemMaxMessageFormat, message.BaseItem.name);
						_unlockLevel.text = AppSharedStrings.ItemLockedMaxLevelString;
					}
				}
			}
		}

		public void OnClosePressed()
		{
			_controller.CloseDialog();
		}
	}
}
