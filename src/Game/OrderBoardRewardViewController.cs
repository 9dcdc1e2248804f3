/*
 * Controls the order board reward dialog and owns two view-controller pools, one for rewards and
 * one for loot, each fed by a private delegate class that reads this controller's lists. ShowView
 * creates the dialog with the currency HUD pushed. The view refreshes both pools on show, and
 * ShowFlyingObjects animates icons toward HUD counters. OnViewDismiss pops the HUD state,
 * dequeues, unsubscribes, and invokes the claim callback once before clearing it.
 */
using System;
using System.Collections.Generic;
using Belsavel.UI;
using Belsavel.Core;
using Belsavel.Rewards;
using UnityEngine;

namespace Belsavel.Game
{
	public class OrderBoardRewardViewController : IViewEventSubscriber, IViewDismissSubscriber
	{
		#region MEMBER FIELDS
		private OrderBoardRewardView _rewardView;
		
		private Action _rewardClaimedDelegate = () => {};
		
		private RewardViewControllerPoolDelegate _rewardViewControllerPoolDelegate;
		private ViewControllerPool<RewardViewController> _rewardViewControllerPool;
		
		private LootViewControllerPoolDelegate _lootViewControllerPoolDelegate;
		private ViewControllerPool<RewardViewController> _lootViewControllerPool;
		
		/// <summary>
		/// Both lists are the caller's own instances. The pools index them directly, so their
		/// counts decide how many views exist.
		/// </summary>
		private List<IReward> _rewards;
		private List<IReward> _lootRewards;
		#endregion MEMBER FIELDS
		
		#region CONSTRUCTORS
		public OrderBoardRewardViewController(Action rewardClaimedDelegate, List<IReward> rewards, List<IReward> lootRewards)
		{
			_rewardClaimedDelegate = rewardClaimedDelegate;
			
			_rewards = rewards;
			_lootRewards = lootRewards;
			
			_rewardViewControllerPoolDelegate = new RewardViewControllerPoolDelegate(this);
			_rewardViewControllerPool = new ViewControllerPool<RewardViewController>(_rewardViewControllerPoolDelegate);
			
			_lootViewControllerPoolDelegate = new LootViewControllerPoolDelegate(this);
			_lootViewControllerPool = new ViewControllerPool<RewardViewController>(_lootViewControllerPoolDelegate);
		}
		#endregion CONSTRUCTORS
		
		#region PUBLIC PROPERTIES
		public List<IReward> Rewards
		{
			get { return _rewards; }
		}
		
		public List<IReward> LootRewards
		{
			get { return _lootRewards; }
		}
		#endregion PUBLIC PROPERTIES
		
		#region STATIC METHODS
		public static void Present(OrderBoardRewardViewController controller, ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(controller.ShowView, type);
		}
		#endregion STATIC METHODS
		
		#region PRIVATE METHODS
		private void ShowView()
		{
			ViewManagerRegistry.MainViewManager.Create<Dialog>("OrderBoardRewardDialog", (dialog) => {
				HUDStack.Instance.Push(HUDStack.State.Currency);
				
				_rewardView = dialog.GetComponent<OrderBoardRewardView>();
				_rewardView.Configure(new OrderBoardRewardViewConfig { controller = this });
				
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
	    		dialog.SubscribeToViewEvents(this);
				dialog.Show();
			});
		}
		#endregion PRIVATE METHODS
		
		#region PUBLIC METHODS

		public void ShowFlyingObjects(float totalDuration, float perRewardDelay, float betweenRewardDelay, int countPerReward)
		{
			// The delay accumulates across every icon of every reward on one timeline. With count
			// 5, per-reward 0.1 and between 0.5, rewards of 10 cash and 3 experience work out as
			// follows: the cash icons start at 0, 0.1, 0.2, 0.3 and 0.4, and the delay then
			// reaches 0.5+0.5=1.0. The experience icons start at 1.0, 1.1 and 1.2.
			float delay = 0;
			
			for(int i = 0; i < _rewards.Count; i++)
			{
				IReward reward = _rewards[i];
				// This relies on pool element i being the view built for _rewards[i], so the
				// reward pool must already be refreshed for the current list.
				RectTransform fromTransform = _rewardViewControllerPool[i].RewardViewTransform;
				RectTransform toTransform = null;
				
				// Only cash and experience map to a registered HUD image; any other reward type
				// keeps a null target.
				if( reward is CashReward ) {
					toTransform = Registry<RectTransform>.Instance.NamedObject("HUD_CASH_IMAGE");
				}
				else if( reward is ExperienceReward ) {
					toTransform = Registry<RectTransform>.Instance.NamedObject("HUD_EXPERIENCE_IMAGE");
				}
					
				// if no currency of this type, exclude the animation
				if( toTransform == null ) {
					continue;
				}
				
				// A reward worth 2 with countPerReward 5 flies two icons; one worth 100 flies
				// five.
				int totalCount = Mathf.Min(countPerReward,reward.Count());
				for( int count = 0; count < totalCount; count++ ) {
					// Each icon's completion calls OnFlyingAnimationComplete, which hides the
					// dialog, so the first completion closes it.
					FlyingUIObjectViewController flyingObject = new FlyingUIObjectViewController("OrderBoardFlyingRewardView",
						reward.DisplaySpriteName(),
						fromTransform,
						toTransform,
						totalDuration,
						1,
						delay,
						OnFlyingAnimationComplete);
					
					FlyingUIObjectViewController.Present(flyingObject);
					
					delay += perRewardDelay;
				}
				
				delay += betweenRewardDelay;
			}
		}
		
		public void OnFlyingAnimationComplete()
		{
			Dismiss();
		}
		
		public void Dismiss()
		{
			_rewardView.GetComponent<Dialog>().Hide();
		}
		
		public void RefreshRewardViewControllers(RectTransform rewardContainer)
		{
			_rewardViewControllerPoolDelegate.RewardContainer = rewardContainer;
			_rewardViewControllerPool.Refresh();
		}
		
		public void RefreshLootViewControllers(RectTransform lootContainer)
		{
			_lootViewControllerPoolDelegate.LootContainer = lootContainer;
			_lootViewControllerPool.Refresh();
		}
		
		#endregion PUBLIC METHODS
		
		#region IViewDismissSubscriber Interface
		public void OnViewDismiss(GameObject view)
		{
			HUDStack.Instance.Remove(HUDStack.State.Currency);
			ViewPresentationManager.Instance.Remove(ShowView);
			_rewardView.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
			
			_rewardClaimedDelegate();
			_rewardClaimedDelegate = null;
		}
		#endregion
		
		#region Utility methods
		/// <summary>
		/// Only Rewards are applied here; LootRewards are displayed but not applied by this
		/// controller.
		/// </summary>
		public void CollectReward()
		{
			for(int i=0; i<this.Rewards.Count; i++ ) {
				Rewards[i].Apply();
			}			
		}
		#endregion Utility methods

		private class RewardViewControllerPoolDelegate : IViewControllerPoolDelegate<RewardViewController>
		{
			private OrderBoardRewardViewController _controller;
			
			public RewardViewControllerPoolDelegate(OrderBoardRewardViewController controller)
			{
				_controller = controller;
			}
			
			/// <summary>
			/// Set by RefreshRewardViewControllers before the pool refresh, so
			/// MakePoolableViewController has a container when the pool builds views.
			/// </summary>
			public RectTransform RewardContainer { private get; set; }
	
			#region IViewControllerPoolDelegate methods
			public RewardViewController MakePoolableViewController(int index)
			{
				return new RewardViewController(RewardContainer.gameObject, "OrderBoardLargeRewardView", _controller.Rewards[index]);
			}
			
			public void RefreshPoolableViewController(RewardViewController viewController, int index)
			{
				viewController.Reward = _controller.Rewards[index];
				viewController.Refresh();
			}
			
			public int PoolCount
			{
				get { return _controller.Rewards.Count; }
			}
			#endregion
		}
		
		/// <summary>
		/// Mirrors the reward delegate but reads LootRewards and uses the loot view prefab name.
		/// </summary>
		private class LootViewControllerPoolDelegate : IViewControllerPoolDelegate<RewardViewController>
		{
			private OrderBoardRewardViewController _controller;
			
			public LootViewControllerPoolDelegate(OrderBoardRewardViewController controller)
			{
				_controller = controller;
			}
			
			public RectTransform LootContainer { private get; set; }
	
			#region IViewControllerPoolDelegate methods
			public RewardViewController MakePoolableViewController(int index)
			{
				return new RewardViewController(LootContainer.gameObject, "OrderBoardLootRewardView", _controller.LootRewards[index]);
			}
			
			public void RefreshPoolableViewController(RewardViewController viewController, int index)
			{
				viewController.Reward = _controller.LootRewards[index];
				viewController.Refresh();
			}
			
			public int PoolCount
			{
				get { return _controller.LootRewards.Count; }
			}
			#endregion
		}		
	}
}
