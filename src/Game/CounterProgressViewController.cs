/*
 * Acts as the contextual controller for a counter cell. Configure takes the cell's behaviour.
 * Present reuses or creates the HUD's progress slider, configures it with this controller as data
 * source and subscribes to its events. Slider taps open a CounterConfirmViewController in sell or
 * discard mode. Dismiss hides the slider, even when the request arrives before the slider exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI; 

using Belsavel.Core;
using Belsavel.UI;
using Belsavel.CellBoard;
using Belsavel.Game.Crafting;
namespace Belsavel.Game {

	public class CounterProgressViewController : IContextualCellViewController, ICounterProgressViewDataSource, IConfigurable<MonoBehaviour>, IViewEventSubscriber, IViewDismissSubscriber {		
		
		private ReusableView    _reusableSliderView;
		/// <summary>
		/// Set when Dismiss is called; the creation callback checks it after Show, so a dismiss
		/// that comes before the slider finishes loading still hides it.
		/// </summary>
		private bool                      _shouldDismiss = false;
		
		public CounterCellBehaviour CounterBehaviour { get; set; }

		public string ItemName {
			get { 
				// The cell may hold no item; in that case name and thumbnail become empty strings
				// rather than failing.
				AppItemMessage item = CounterBehaviour.GetSecondaryItem();
				return (null != item) ? item.BaseItem.name : String.Empty;
			}
		}

		public int ItemCount {
			get { return CounterBehaviour.TotalOrderQuantity; }
		}

		public string ItemThumbnail  {
			get {
				AppItemMessage item = CounterBehaviour.GetSecondaryItem();
				return (null != item) ? item.CellBoardItem.thumbnail : String.Empty;
			}
		}

		public int FertilizeCost {
			get { return CounterBehaviour.FertilizeCost();  }
		}

		/// <summary>
		/// The quickserve price is the cell's social fertilize cost, the same value the quick-sell
		/// dialog shows as its social price.
		/// </summary>
		public int QuickServeCost {
			get { return CounterBehaviour.FertilizeSocialCost(); }
		}

		public void OnSellTapped()	{ 
			CounterConfirmViewController viewController = new CounterConfirmViewController(CounterBehaviour, CounterConfirmViewController.CounterConfirmView.SellConfirmView);
			CounterConfirmViewController.Present(viewController, ViewPresentation.Immediate);
		} 

		/// <summary>
		/// Quickserve opens the same sell confirmation as the sell button.
		/// </summary>
		public void OnQuickserveTapped() {
			CounterConfirmViewController viewController = new CounterConfirmViewController(CounterBehaviour, CounterConfirmViewController.CounterConfirmView.SellConfirmView);
			CounterConfirmViewController.Present(viewController, ViewPresentation.Immediate);
		} 
		
		public void OnDiscardTapped() {
			CounterConfirmViewController viewController = new CounterConfirmViewController(CounterBehaviour, CounterConfirmViewController.CounterConfirmView.DiscardConfirmView);
			CounterConfirmViewController.Present(viewController, ViewPresentation.Immediate);
		}
		
		public void Present() {
			ShowView();
		}
		
		void ShowView() {
			// Cleared before each show so that a Dismiss from an earlier showing does not hide the
			// new one.
			_shouldDismiss = false;					       	 
			ViewManagerRegistry.NamedViewManager("HUDViewManager").ReuseOrCreate<ReusableView>("CounterProgressSlider", (reusableView) => {
				_reusableSliderView = reusableView;
			
				CounterProgressView behavior =  reusableView.GetComponent<CounterProgressView>();
				behavior.Configure(this);

				reusableView.GetOrAddComponent<AndroidBackDeselectBehaviour>();
				
				reusableView.SubscribeToViewEvents(this);
				reusableView.Show();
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
		
		public void Configure(MonoBehaviour data) {
			// Expects the cell's CounterCellBehaviour; any other MonoBehaviour makes this cast
			// throw InvalidCastException.
			CounterBehaviour = (CounterCellBehaviour) data;
		}
		
		public void OnViewDismiss(GameObject view) {
			_reusableSliderView.RemoveComponent<AndroidBackDeselectBehaviour>();
			_reusableSliderView.UnsubscribeToViewEvents(this);
			// With the reference cleared, a later Dismiss only sets the flag and does not touch
			// the released slider.
			_reusableSliderView = null;
		}	
	}
}
