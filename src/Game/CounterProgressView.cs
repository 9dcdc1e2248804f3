/*
 * Drives the progress slider for a counter cell. It shows the item, the servings left and two
 * speed-up prices. It also stores the three tap callbacks taken from its data source and forwards
 * button taps to them. Awake registers the view with its required ViewShowHideHelper so that
 * dismissal reaches OnViewDismiss, and OnDestroy undoes that registration.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Game {       
	public class CounterProgressView : MonoBehaviour, IConfigurable<ICounterProgressViewDataSource>, IViewEventSubscriber, IViewDismissSubscriber {
		[SerializeField] private Image _itemImage;
		
		[SerializeField] private Button _quickserveButton;
		
		[SerializeField] private FontController _itemName;	
		[SerializeField] private FontController _servingsLeft;
		[SerializeField] private FontController _gemSpeedupCostLabel;
		[SerializeField] private FontController _quickserveSpeedupCostLabel;
		
		System.Action _sellTapped;
		System.Action _quickserveTapped;
		System.Action _discardTapped;
		    	    
		
		void Awake() {
			this.GetRequiredComponent<ViewShowHideHelper>().Subscribe(this);
		}
		
		void OnDestroy() {
			this.GetRequiredComponent<ViewShowHideHelper>().Unsubscribe(this);
		}
		
		public void Configure(ICounterProgressViewDataSource data) {
			_itemImage.AsyncLoadSprite(data.ItemThumbnail);
		
			// The callbacks are bound to the data source given here, so each Configure rebinds
			// them to the current controller.
			_sellTapped = data.OnSellTapped;
			_quickserveTapped = data.OnQuickserveTapped;
			_discardTapped = data.OnDiscardTapped;
			
			_itemName.text = data.ItemName;
			// Servings left is shown through the localized COUNTER:SERVINGS_LEFT string with the
			// count as its argument.
			_servingsLeft.text = Singleton<AppStrings>.Instance.StringForKey("COUNTER:SERVINGS_LEFT", data.ItemCount);
			_gemSpeedupCostLabel.text = string.Format( "{0}", data.FertilizeCost);
			_quickserveSpeedupCostLabel.text = string.Format( "{0}", data.QuickServeCost);
			// The quickserve button can be tapped only when the cost is above zero; a cost of 0
			// disables it.
			_quickserveButton.interactable = (data.QuickServeCost > 0);
		} 
		
		/// <summary>
		/// Dropping the sell and discard callbacks on dismissal keeps a hidden slider from reaching
		/// the controller it was last configured with; Configure sets them again on the next show.
		/// </summary>
		public void OnViewDismiss(GameObject view) {
			_sellTapped = null;
			_discardTapped = null;
		}
		
		public void OnSellTapped() {
			_sellTapped();
		}
		
		public void OnQuickserveTapped() {
			_quickserveTapped();
		}
		
		public void OnDiscardTapped() {
			_discardTapped();
		}
	}
}
