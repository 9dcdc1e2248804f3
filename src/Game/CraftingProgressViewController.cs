/*
 * Adapts a CookingCellBehaviour into the values and actions shown by CraftingProgressView, and
 * manages the reused "CookingProgressSlider" view in the HUD view manager. Configure must supply
 * the behaviour before any getter is used. Quick serve and speed up forward to the behaviour's
 * fertilize calls, and a failed speed-up opens the not-enough-gems dialog.
 */
using System;
using UnityEngine;

using Belsavel.Core;
using Belsavel.JalneLio;
using Belsavel.CellBoard;
using Belsavel.UI;

namespace Belsavel.Game {
	public class CraftingProgressViewController : IContextualCellViewController, IConfigurable<MonoBehaviour>, IViewEventSubscriber, IViewDismissSubscriber {
		private const string kTrackingViewDetail = "SpeedUp";

		/// <summary>
		/// Set by Configure; every getter and action reads from it.
		/// </summary>
		private CookingCellBehaviour     _cookingCellBehaviour;
		private ReusableView _reusableSliderView;
		/// <summary>
		/// Records that Dismiss was called, so that a view arriving later in the ReuseOrCreate
		/// callback is hidden right after it is shown.
		/// </summary>
		private bool                     _shouldDismiss = false;
		
		/// <summary>
		/// Empty when the secondary item id does not load.
		/// </summary>
		public string itemName {
			get {
				AppItemMessage item = Singleton<AppItemList>.Instance.LoadById(_cookingCellBehaviour.SecondaryItemId);
				return (null != item) ? item.BaseItem.name : String.Empty;
			}
		}
		public string itemImageName {
			get {
				AppItemMessage item = Singleton<AppItemList>.Instance.LoadById(_cookingCellBehaviour.SecondaryItemId);
				return (null != item) ? item.CellBoardItem.thumbnail : String.Empty;
			}
		}
		public string itemBackgroundImageName {
			get { return String.Empty; }
		}
		public long progressTime {
			get { return _cookingCellBehaviour.CraftTimeElapsed; }
		}
		public long totalTime {
			get { return _cookingCellBehaviour.CraftMaturity; }
		}
		public long timeLeft {
			get { return _cookingCellBehaviour.CraftTimeRemaining; }
		}
		/// <summary>
		/// A cost of 0 is shown as the generic free string instead of "0".
		/// </summary>
		public string QuickServeValueText {
			get {
				return (_cookingCellBehaviour.FertilizeSocialCost == 0) ? AppSharedStrings.CostValueGenericFreeString : _cookingCellBehaviour.FertilizeSocialCost.ToString();
			}
		}
		public string SpeedUpValueText {
			get { 
				return (_cookingCellBehaviour.FertilizeCost == 0) ? AppSharedStrings.CostValueGenericFreeString : _cookingCellBehaviour.FertilizeCost.ToString();
			}		
		}
		public bool QuickServeEnabled {
			get { return _cookingCellBehaviour.FertilizeSocialCost > 0; }
		}
		public bool SpeedUpEnabled {
			get { return true; }
		}
		/// <summary>
		/// Elapsed time divided by maturity; for example, 30 elapsed out of 120 gives 0.25.
		/// </summary>
		public float GetProgress()	{ 
			return (float) progressTime / totalTime;
		}
		public void OnQuickServeTapped() {
			if (_cookingCellBehaviour.FertilizeSocial()) {
			}
		}
		public void OnSpeedUpTapped() {
			if(_cookingCellBehaviour.Fertilize()) {
			} else {
				// Only the shortfall is passed to the gems dialog.
				int needed = _cookingCellBehaviour.FertilizeCurrencyMissing;  
				JalneLioIAPTrackData trackData = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
				if (trackData != null) {
					trackData.ViewDetail = kTrackingViewDetail;
					trackData.TargetItemId = _cookingCellBehaviour.SecondaryItemId;
				}
				NotEnoughGemsViewController.Present(
					new NotEnoughGemsViewController(needed, trackData), 
					ViewPresentation.Immediate
					);
			}	
		}
		public void Present() {
			ShowView();
		}
		
		void ShowView() {
			// Reset so that a Dismiss from an earlier presentation does not hide this one.
			_shouldDismiss = false;
			ViewManager hudViewManager = ViewManagerRegistry.NamedViewManager("HUDViewManager");
			// Returns without showing anything when no view manager is named "HUDViewManager".
			if(hudViewManager == null) {
				return;
			} 
		
			hudViewManager.ReuseOrCreate<ReusableView>("CookingProgressSlider", (reusableView) => {
				_reusableSliderView = reusableView;
				CraftingProgressView behavior =  reusableView.GetComponent<CraftingProgressView>();
				behavior.Configure(this);
				reusableView.GetOrAddComponent<AndroidBackDeselectBehaviour>();
				
				reusableView.SubscribeToViewEvents(this);
				reusableView.Show();
				// Covers a Dismiss that ran before this callback, when _reusableSliderView was
				// still null and could not be hidden.
				if (_shouldDismiss) {
					_reusableSliderView.Hide();
				}
			}
			);
		}

		public void Dismiss() {
			_shouldDismiss = true;
			if (_reusableSliderView != null) {
				_reusableSliderView.Hide();
			}
		}
		
		/// <summary>
		/// Undoes the back-button behavior and the event subscription added in ShowView, and then
		/// forgets the view.
		/// </summary>
		public void OnViewDismiss(GameObject view) {
			if( _reusableSliderView != null) {
				_reusableSliderView.RemoveComponent<AndroidBackDeselectBehaviour>();
				_reusableSliderView.UnsubscribeToViewEvents(this);
				_reusableSliderView = null;
			}
		}	
		
		public void Configure(MonoBehaviour data) {
			// A direct cast, so any MonoBehaviour that is not a CookingCellBehaviour throws
			// InvalidCastException.
			_cookingCellBehaviour = (CookingCellBehaviour) data;
		}
		
	}
}
