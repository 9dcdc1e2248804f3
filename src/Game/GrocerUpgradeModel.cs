/*
 * Describes upgrading a grocer to its next item level. The constructor asks the upgrade manager
 * for the next-level item and builds a part list from its parts, adding a cash part only when its
 * cost is positive. With no next level, HasUpgrade is false, UpgradeUnlockLevel is int.MaxValue,
 * UpgradedMaxStock is 0 and the part list is empty. BuyAllParts pays favor points to grant every
 * part and raises UpgradeModelChanged; UseAllParts consumes the parts when the upgrade happens.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Currency;
using Belsavel.Items;
using Belsavel.JalneLio;

namespace Belsavel.Game
{
	//!===================================================================
	//! @brief Contains information for a grocer upgrade
	//!===================================================================
	public class GrocerUpgradeModel
	{
		#region Events
		public delegate void UpgradeModelCallback (GrocerUpgradeModel sender);
		public event UpgradeModelCallback UpgradeModelChanged = delegate{};
		#endregion

		#region Construction/Destruction
		public GrocerUpgradeModel(int itemId)
		{
			// Null when the item has no next level; every later null check keys off this.
			_upgradedGrocerInventoryItem = (AppItemMessage)ItemUpgradeManager.Instance.NextLevelItem(itemId);
			_partsForUpgrade = new ConstructablePartList();

			if (_upgradedGrocerInventoryItem != null)
			{
				_partsForUpgrade.AppendParts(_upgradedGrocerInventoryItem.CellBoardItem.Parts);
				if (_upgradedGrocerInventoryItem.CellBoardItem.cost > 0)
				{
					_partsForUpgrade.AppendCurrencyPart(CurrencyManager.CurrencyType.CASH, _upgradedGrocerInventoryItem.CellBoardItem.cost);
				}
			}
		}
		#endregion

		#region Properties
        [SerializeField] private AppItemMessage _upgradedGrocerInventoryItem;
		public AppItemMessage UpgradedItem { get { return _upgradedGrocerInventoryItem; } }
		public bool HasUpgrade { get { return !(UpgradedItem == null); } }
		/// <summary>
		/// All three must hold: a next level exists, every part is unlocked, and the next-level
		/// item itself is unlocked.
		/// </summary>
		public bool IsUpgradeUnlocked { get { return _upgradedGrocerInventoryItem != null && PartsForUpgrade.AllPartsUnlocked && _upgradedGrocerInventoryItem.IsUnlocked; } }
		public int UpgradeUnlockLevel
		{
			get
			{
				if (_upgradedGrocerInventoryItem != null)
				{
					return _upgradedGrocerInventoryItem.CellBoardItem.minLevel;
				}
				// int.MaxValue means no user level ever reaches an upgrade that does not exist.
				return int.MaxValue;
			}
		}
		public int UpgradedMaxStock
		{
			get
			{
				if (_upgradedGrocerInventoryItem != null)
				{
					return _upgradedGrocerInventoryItem.GrocerItem.MaxStock;
				}
				return 0;
			}
		}
		
		public bool NeedsParts { get { return PartsForUpgrade.NeedsParts; } }
		public int BuyAllCost { get { return PartsForUpgrade.BuyAllCost; } }
		public ConstructablePartList PartsForUpgrade { get { return _partsForUpgrade; } }
		#endregion

		#region Methods
        private const string kTrackingViewDetail = "GrocerUpgradeView";

		/// <summary>
		/// Callers need HasUpgrade true, since both the tracking and message steps read the
		/// upgraded item. On a shortfall it opens the not-enough-gems view and returns false
		/// without spending; otherwise it queues a purchase message tagged with the upgraded item
		/// id, spends, grants the parts, then notifies listeners.
		/// </summary>
		public bool BuyAllParts()
		{
			int cost = BuyAllCost;
			if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
			{
				int gemsNeeded = CurrencyManager.Instance.CurrencyMissing(cost, CurrencyManager.CurrencyType.FAVORPOINTS);
                Belsavel.JalneLio.JalneLioIAPTrackData iapTrackData = Belsavel.JalneLio.S8Logger.Instance.GetTrackDataWithCategory<Belsavel.JalneLio.JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
				if (iapTrackData != null)
				{
					iapTrackData.ViewDetail = kTrackingViewDetail;
					iapTrackData.TargetItemId = _upgradedGrocerInventoryItem.ItemId;
				}
				
                NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(gemsNeeded, iapTrackData), Belsavel.UI.ViewPresentation.Immediate);
				return false;
			}
			
            var msg = PartsForUpgrade.CreateBuyAllItemsChangeEventMessage(AppBuyAllItemsChangeEventSource.GROCER_UPGRADE, _upgradedGrocerInventoryItem.ItemId);
            ChangeEventController.Instance.AddChangeEvent(msg);
			CurrencyManager.Instance.SpendCurrency(cost, CurrencyManager.CurrencyType.FAVORPOINTS);
			
			PartsForUpgrade.GrantAll();
			
			UpgradeModelChanged(this);
			return true;
		}
		
		/// <summary>
		/// Returns the part list's own result and raises no event, so listeners are not told about
		/// the spend.
		/// </summary>
		public bool UseAllParts()
		{
			return PartsForUpgrade.SpendAll();
		}
		#endregion

		#region Private Members
		private int _cellId;
		private ConstructablePartList _partsForUpgrade;
		#endregion
	}
}
