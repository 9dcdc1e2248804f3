/*
 * Controls the confirmation dialogs for a counter cell, in one of two modes: quick sell or
 * discard. The controller serves as the data source for both confirm views. Present puts ShowView
 * on the presentation queue, and ShowView then reuses or creates the dialog that matches the mode.
 * It also subscribes the controller's handlers. A successful sell or discard hides the dialog. A
 * failed sell sends the player to a screen for the missing currency or social setup. On dismiss,
 * the controller leaves the queue and detaches its handlers from whichever view the dialog holds.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.Core;
using Belsavel.UI;
using Belsavel.JalneLio;
using Belsavel.Social;
using Belsavel.CellBoard;

namespace Belsavel.Game {
	public class CounterConfirmViewController : ICounterConfirmDiscardViewDataSource, ICounterConfirmQuickSellViewDataSource, IViewEventSubscriber, IViewDismissSubscriber
	{							
		/// <summary>
		/// Goes into the in-app-purchase tracking data when a favor sell fails for lack of
		/// currency.
		/// </summary>
		const string kTrackingViewDetail = "QuickSell";
		
		private Dialog _dialog;
		private CounterCellBehaviour                 _counterCellBehaviour;
		
		public enum CounterConfirmView {
			DiscardConfirmView,
			SellConfirmView
		};
		
		private CounterConfirmView _viewToShow;
		
		/// <summary>
		/// The item is read from the cell once, here; the item name and thumbnail come from this
		/// snapshot, while counts and costs are read live from the cell on each access.
		/// </summary>
		public CounterConfirmViewController(CounterCellBehaviour cellBehaviour, CounterConfirmView viewToShow) {
			_counterCellBehaviour = cellBehaviour;		
			Item = _counterCellBehaviour.GetSecondaryItem();
			_viewToShow = viewToShow;
		}

		public static void Present(CounterConfirmViewController controller, ViewPresentation type) {		
			Singleton<ViewPresentationManager>.Instance.Push(controller.ShowView, type, 0f);	
		}

		/// <summary>
		/// The mode chosen at construction decides which dialog opens; nothing else reads it.
		/// </summary>
		void ShowView() {
			switch (_viewToShow) {
			case CounterConfirmView.SellConfirmView:
				ShowQuickSellView();
				break;
			case CounterConfirmView.DiscardConfirmView:
				ShowDiscardView();
				break;
			}
		}

		void Dismiss() {
		}
		
		/// <summary>
		/// Both view types are checked because the same handler runs for either dialog; a dialog
		/// holds only one of them, and the null checks skip the other.
		/// </summary>
		public void OnViewDismiss(GameObject view) {
			Singleton<ViewPresentationManager>.Instance.Remove(ShowView);

			view.RemoveComponent<AndroidBackDefaultHideBehavior>();
		
			view.GetComponent<ViewShowHideHelper>().Unsubscribe(this);
			CounterConfirmQuickSellView sellView = view.GetComponent<CounterConfirmQuickSellView>();
			if (sellView != null) { sellView.SellFavorTapped -= OnFavorSell; sellView.SellSocialTapped -= OnSocialSell; }
			CounterConfirmDiscardView discardView = view.GetComponent<CounterConfirmDiscardView>();
			if (discardView != null) { discardView.DiscardTapped -= this.Discard; }
		}
		
		private AppItemMessage Item { get; set; }
		
		public string ItemThumbnail {
			get { return Item.CellBoardItem.thumbnail; }
		}
		
		public string ItemName {
			get { return Item.BaseItem.name; }
		}
		
		/// <summary>
		/// Reward, count and both costs come straight from the cell behaviour, so they reflect its
		/// state when Configure reads them.
		/// </summary>
		public int ItemRewardValue {
			get { return _counterCellBehaviour.IncomeFromServingQuantity(); }
		}

		public int ItemCount {
			get { return _counterCellBehaviour.TotalOrderQuantity; }
		}
		
		public int ItemSocialCost {
			get { return _counterCellBehaviour.FertilizeSocialCost(); }
		}
		
		/// <summary>
		/// The favor price is the cell's Fertilize cost, and the social price is its
		/// FertilizeSocial cost.
		/// </summary>
		public int ItemFavorCost {
			get { return _counterCellBehaviour.FertilizeCost(); }
		}
		
		/// <summary>
		/// Fertilize reports success; only then is the dialog hidden and dropped, so a failed
		/// attempt leaves it open behind the not-enough-gems screen.
		/// </summary>
		public void OnFavorSell() {
			if (_counterCellBehaviour.Fertilize()) {
				_dialog.Hide();
				_dialog = null;
			} else {
				// The cell reports the shortfall, which the not-enough-gems screen receives.
				int needed = _counterCellBehaviour.FertilizeCurrencyMissing;  
				JalneLioIAPTrackData trackData = Singleton<S8Logger>.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
				// Tracking data may be absent for this category; the screen is shown anyway, with
				// null tracking data.
				if (trackData != null) {
					trackData.ViewDetail = kTrackingViewDetail;
					trackData.TargetItemId = _counterCellBehaviour.SecondaryItemId;
				}
				NotEnoughGemsViewController.Present(
					new NotEnoughGemsViewController(needed, trackData), 
					ViewPresentation.Immediate
					);
			}
		}
		
		/// <summary>
		/// When the social sell fails, the checks run in order: social features unsupported, then
		/// the player not connected to Facebook, then not enough social points in storage. The
		/// first check that fails picks the screen. If none fails, no screen opens and the dialog
		/// stays.
		/// </summary>
		public void OnSocialSell() {
			if (_counterCellBehaviour.FertilizeSocial()) {
				_dialog.Hide();
				_dialog = null;
			} else if (!Singleton<AppConstants>.Instance.IsFacebookSupported) {
				SocialComingSoonViewController.Present(new SocialComingSoonViewController(), ViewPresentation.Immediate);
			} else if (!Singleton<FacebookHelper>.Instance.IsConnected) {
				FBLoginViewController.Present(new FBLoginViewController(), ViewPresentation.Immediate);
			} else if (BoardStorageManager.Instance.GetNumberInStorage(Singleton<AppConstants>.Instance.SocialPointsItemId) < ItemSocialCost) {
				SocialViewController.Present(new SocialViewController(), ViewPresentation.Immediate);
			}
		}

		/// <summary>
		/// The dialog closes only when the cell accepts the discard.
		/// </summary>
		public void Discard() {
			if (_counterCellBehaviour.Discard()) {
				_dialog.Hide();
				_dialog = null;
			} 
		}
 
		private void ShowQuickSellView() {
                        // ReuseOrCreate may hand back a dialog shown before, which is why the view
                        // is configured again and the handlers are added again each time.
                        Belsavel.UI.ViewManagerExtensions.ReuseOrCreate<Dialog>(ViewManagerRegistry.MainViewManager, "CounterConfirmQuickSellDialog", (dialog) => {
				_dialog = dialog;
				CounterConfirmQuickSellView view = dialog.GetComponent<CounterConfirmQuickSellView>();
				view.Configure(this);
				// OnViewDismiss removes these handlers, so a reused dialog calls only this controller.
				view.SellFavorTapped   += OnFavorSell;
				view.SellSocialTapped += OnSocialSell;
				
				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>(); 
				// This subscription is what lets OnViewDismiss run and detach the handlers.
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			}
			);
		}
		
		private void ShowDiscardView() {
			Belsavel.UI.ViewManagerExtensions.ReuseOrCreate<Dialog>(ViewManagerRegistry.MainViewManager, "CounterConfirmDiscardDialog", (dialog) => {
				_dialog = dialog;
				CounterConfirmDiscardView view = dialog.GetComponent<CounterConfirmDiscardView>();
				view.Configure(this);
				view.DiscardTapped += this.Discard;

				dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>(); 
				dialog.SubscribeToViewEvents(this);
				dialog.Show();
			}
					     
			);
		}
	}
}
