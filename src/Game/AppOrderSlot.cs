/*
 * Turns a single order slot message into a view model that is also its own reward descriptor. The
 * constructor builds the reward list from this descriptor and wraps each ticket info as an
 * AppOrderRequiredItem; after that, neither list is rebuilt. Values that change over time, such as
 * speed-up costs, cooldown, completion checks and loot, come from the data source by slot Id on
 * every read.
 */
using Belsavel.OrderBoard;
using Belsavel.Rewards;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Items;

namespace Belsavel.Game
{
	public class AppOrderSlot : IRewardDescriptor
	{
		private SingleOrderSlotMessage _message;
		private IOrderSlotDataSource _dataSource;

		private List<IReward> _rewards;
		private List<AppOrderRequiredItem> _itemRequirements;

		public AppOrderSlot(SingleOrderSlotMessage message, IOrderSlotDataSource dataSource)
		{
			_message = message;
			// Rewards are built before _dataSource is assigned, so the descriptor members the
			// factory reads here must come only from _message.
			_rewards = RewardFactoryManager.GetFactory().MakeRewardsWithDescriptor(this);
			_dataSource = dataSource;
			_itemRequirements = new List<AppOrderRequiredItem>();
			// A null ticketInfos array leaves the requirement list empty.
			if (_message.ticketInfos != null)
			{
				for (int i = 0; i < _message.ticketInfos.Length; ++i)
				{
					AppOrderRequiredItem requirement = new AppOrderRequiredItem(_message.ticketInfos[i]);
					_itemRequirements.Add(requirement);
				}
			}
		}

		#region IRewardDescriptor implementation

		public int Cash { get { return _message.rewards.coinCount; } }

		/// <summary>
		/// Only cash, experience and favor come from the message; every other reward kind is fixed
		/// at zero.
		/// </summary>
		public int Cash2 { get { return 0; } }

		public int Experience { get { return _message.rewards.expCount; } }

		public int FavorPoints { get { return _message.rewards.favorCount; } }

		public int Food { get { return 0; } }

		public int Stars { get { return 0; } }

		public int Energy { get { return 0; } }

		public int ItemId { get { return 0; } }

		public int ItemQuantity { get { return 0; } }

		public bool CheckStorageCapacity { get { return true; } }

		public bool ApplyItemReward { get { return true; } }

		public int UnlockItemId { get { return 0; } }

		public int UnlockCraftId { get { return 0; } }

		public int UnlockExpansionId { get { return 0; } }

		#endregion

		public int Id { get { return _message.id; } }
		public string Name { get { return _message.name; } }
		public long StartTime { get { return _message.startTime; } }
		public long ReadyTime { get { return _message.readyTime; } set { _message.readyTime = value; } }
	    public int SpeedUpCost {get {return _dataSource.GetFavorCostToSpeedUpSlot(Id);}}
        public int PartialCompleteFavorCost {get {return _dataSource.GetPartialCompleteFavorCost(Id);}}
		public bool CanComplete() { return _dataSource.CanCompleteSlot(Id); }
		public bool CanPartialComplete() { return _dataSource.CanPartialCompleteSlot(Id); }
		public long Cooldown { get { return _dataSource.GetCooldownForSlot(Id); } }

		public List<IReward> Rewards { get { return _rewards; } }
		public List<IReward> LootRewards { get { return _dataSource.GetLootRewards(Id); } }
        public List<AppOrderRequiredItem> ItemRequirements { get { return _itemRequirements; } }

		/// <summary>
		/// Uses the discard cost when the slot's duration equals the discard cooldown, otherwise
		/// the submit cost. With a cooldown constant of 600, start 1000 and ready 1600, the
		/// difference is 600, so the discard cost applies. Setting ReadyTime changes this result.
		/// </summary>
		public int BaseFavorSpeedupCost
		{
			get
			{
				if (AppConstants.Instance.OrderBoardDiscardSlotCooldown == _message.readyTime - _message.startTime)
				{
					return AppConstants.Instance.OrderBoardSpeedupDiscardFavorCost;
				}
				return AppConstants.Instance.OrderBoardSpeedupSubmitFavorCost;
			}
		}
	}
}
