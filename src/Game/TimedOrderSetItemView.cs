/*
 * Defines the per-item data and the view for one entry of the timed order grid. Configure stores
 * the data, re-registers the animator state-enter callbacks, hides both state overlays, loads the
 * item sprite and then fires a trigger chosen from the flags. The matching state-enter callback
 * fills the quantity label and shows its overlay. Button handlers pass the view's Index to the
 * data's callbacks.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using UnityEngine.UI;
using Belsavel.UI;

namespace Belsavel.Game
{
	public class TimedOrderSetItemViewData
	{
		/// <summary>
		/// IsCompleted takes precedence over InProgress; with neither set, no trigger fires and
		/// both overlays stay hidden.
		/// </summary>
		public bool IsCompleted = false;
		public bool InProgress = false;
		public string ItemImageName = null;
		public string QuantityLabel = null;
		public Action<int> PerformAction  = (int a) => {};
		public Action<int> BuyItem = (int a) => {};
	}

	public class TimedOrderSetItemView : MonoBehaviour, IConfigurable<TimedOrderSetItemViewData>, ICollectionViewElement
	{
		private const string kCompleteStateParameterName = "Complete";
		private const string kProgressStateParameterName = "Progress";

		[SerializeField]
		private Image _itemImage = null;
		[SerializeField]
		private FontController _quantityLabel = null;
		[SerializeField]
		private FontController _speedUpLabel = null;
		[SerializeField]
		private GameObject _completedState = null;
		[SerializeField]
		private GameObject _progressState = null;
		[SerializeField]
		private AnimatorStateMachineAdapter _adapter = null;

		private TimedOrderSetItemViewData _dataSource = null;

		/// <summary>
		/// Index is the value handed to PerformAction and BuyItem; nothing in this class assigns
		/// it.
		/// </summary>
		public int Index { get; set; }

		public void Configure(TimedOrderSetItemViewData data)
		{
			_dataSource = data;
			// State Callbacks, once per view however often it is configured
			_adapter.RemoveAnimatorStateCallback("CompleteState", AnimatorStateEventBitmask.StateEnter, OnEnterCompleteState);
			_adapter.RemoveAnimatorStateCallback("ProgressState", AnimatorStateEventBitmask.StateEnter, OnEnterProgressState);
			_adapter.AddAnimatorStateCallback("CompleteState", AnimatorStateEventBitmask.StateEnter, OnEnterCompleteState);
			_adapter.AddAnimatorStateCallback("ProgressState", AnimatorStateEventBitmask.StateEnter, OnEnterProgressState);
			// Reset state
			_completedState.SetActive(false);
			// Both overlays are hidden before the trigger so that a reused view keeps no state
			// from its previous item; the state-enter callback re-enables the right overlay.
			_progressState.SetActive(false);
			// View Other Stuff
			_itemImage.AsyncLoadSprite(_dataSource.ItemImageName);
			// Call State Machine
			SetupAnimatorState();
		}

		private void SetupAnimatorState()
		{
			if(_dataSource.IsCompleted)
			{
				_adapter.SetTrigger(kCompleteStateParameterName);
			}
			else if(_dataSource.InProgress)
			{
				_adapter.SetTrigger(kProgressStateParameterName);
			}
		}

		// called from custom animator callbacks
		private void OnEnterCompleteState()
		{
			// A completed item shows no quantity, only the completed overlay.
			_quantityLabel.text = string.Empty;
			_completedState.SetActive(true);
		}
		
		// called from custom animator callbacks
		private void OnEnterProgressState()
		{
			_quantityLabel.text = _dataSource.QuantityLabel;
			_progressState.SetActive(true);
		}

		// called from action button onClick
		public void OnActionButtonPressed()
		{
			_dataSource.PerformAction(Index);
		}

		// called from action button onClick
		public void OnBuyButtonPressed()
		{
			_dataSource.BuyItem(Index);
		}
	}
}
