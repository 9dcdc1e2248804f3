/*
 * Dialog body for an order board reward. On show, it has the controller fill separate reward and
 * loot containers; pressing collect applies the rewards and hides the dialog.
 * ChangeToFlyingAnimationState fires the animator trigger and disables input. When the animator
 * enters the FlyingAnimation state, the adapter callback has the controller launch flying icons
 * using the four inspector-tuned timing fields.
 */
using Belsavel.Core;
using Belsavel.Rewards;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{	
	public class OrderBoardRewardViewConfig
	{
		public OrderBoardRewardViewController controller;		
	}

	[RequireComponent(typeof(AnimatorStateMachineAdapter))]
	public class OrderBoardRewardView : MonoBehaviour, IConfigurable<OrderBoardRewardViewConfig>, IViewEventSubscriber, IViewShowBeginSubscriber
	{
		[SerializeField] private RectTransform _rewardContainer;
		[SerializeField] private RectTransform _lootContainer;
		
		/// <summary>
		/// Upper bound on icons per reward; the controller uses the smaller of this and the
		/// reward's count.
		/// </summary>
		[SerializeField] private int _flyAnimCountPerReward = 5;
	   	/// <summary>
	   	/// The total duration and the delays are passed straight to the controller. The per-reward
	   	/// delay staggers icons of one reward, and the between-reward delay adds a gap before the
	   	/// next reward starts.
	   	/// </summary>
	   	[SerializeField] private float _flyAnimPerRewardDelay = 0.1f;
	    [SerializeField] private float _flyAnimBetweenRewardDelay = 0.5f;
	    [SerializeField] private float _flyAnimTotalDuration = 0.75f; 
		
		private OrderBoardRewardViewController _controller;
		
		private AnimatorStateMachineAdapter _adapter;
		
		#region UTILITY METHODS
		
		private void Awake()
		{
			_adapter = GetComponent<AnimatorStateMachineAdapter>();
			_adapter.AddAnimatorStateCallback("FlyingAnimation", AnimatorStateEventBitmask.StateEnter, OnFlyingAnimationStateEnter);
			this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
		}
		
		private void OnDestroy()
		{
			_adapter.RemoveAnimatorStateCallback("FlyingAnimation", AnimatorStateEventBitmask.StateEnter, OnFlyingAnimationStateEnter);
			GetComponent<ViewShowHideHelper>().Unsubscribe(this); 
		}
		#endregion UTILITY METHODS
		
		#region PUBLIC METHODS
		
		public void Configure(OrderBoardRewardViewConfig config)
		{
			_controller = config.controller;				
		}
		
		public void OnViewShowBegin(GameObject view)
		{
			_controller.RefreshRewardViewControllers(_rewardContainer);
			_controller.RefreshLootViewControllers(_lootContainer);
		}
		
		public void ChangeToFlyingAnimationState()
		{
			_adapter.SetTrigger("FlyingAnimation");
			GetComponent<CanvasGroup>().interactable = false; 
		}
		
		private void OnFlyingAnimationStateEnter()
		{
			_controller.ShowFlyingObjects(_flyAnimTotalDuration,_flyAnimPerRewardDelay,_flyAnimBetweenRewardDelay,_flyAnimCountPerReward);
		}
		
		public void OnCollectButtonPressed()
		{
			_controller.CollectReward();
			_controller.Dismiss();
		}
		#endregion PUBLIC METHODS
	}
}
