/*
 * Runs the social screen as a sequence of sections: requests first, then gifts, then the
 * add-friends screen. Present queues BeginProcessing, which subscribes to game context updates,
 * polls for news and shows a processing dialog. When an update carries the News key, both section
 * data sources are rebuilt and RefreshCurrentView picks the first non-empty section from the
 * current one onward. The dialog is created once and reconfigured afterwards. Listeners are
 * removed on dismiss, or directly on hide when no dialog exists.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.UI;
using UnityEngine.EventSystems;
using Belsavel.Core.GameContext;
using UnityEngine;
using Belsavel.UI.Snapshotter;

namespace Belsavel.Social
{
	public class SocialViewController : ISocialViewDataSource, IViewEventSubscriber, IViewDismissSubscriber
	{
		public static void Present(SocialViewController controller, ViewPresentation type)
		{
			ViewPresentationManager.Instance.Push(controller.BeginProcessing, type);
		}

		private void BeginProcessing()
		{
            AddListeners();
			FBGiftingModel.Instance.PollNewsMessage();
			ProcessingViewController.Present(new ProcessingViewController("ProcessingViewDialog"), ViewPresentation.Immediate);
		}

		/// <summary>
		/// Stays null until the dialog is first created. Later sections reuse it.
		/// </summary>
		private SocialView _socialView;
		/// <summary>
		/// Created when the dialog's show begins. PresentCollection needs it.
		/// </summary>
		private SocialItemCollectionViewController _collectionViewController;
		
		/// <summary>
		/// This only moves forward by ++. The section checks rely on Requests, Gifts and Friends
		/// following each other.
		/// </summary>
		private SocialSectionType _sectionType;
		private ISocialCollectionDataSource _collectionDataSource;
		private SocialGiftsCollectionDataSource _giftDataSource;
		private SocialRequestsCollectionDataSource _requestDataSource;

		private void ShowView()
		{
            MainCanvasSnapshotter.PauseAndDisplay();
			ProcessingViewController.Dismiss();
			// Unity's bool check treats a destroyed dialog as missing, so a new one is created.
			if(_socialView)
			{
				// When the dialog is reused, it is reconfigured for the new section's button text
				// and its list is presented again.
				_socialView.Configure(this);
				PresentCollection();
			}
			else
			{
                ViewManagerRegistry.MainViewManager.Create<Dialog>("SocialDialog", delegate(Dialog dialog)
				{
					HUDStack.Instance.Push(HUDStack.State.Social);
				
					_socialView = dialog.GetComponent<SocialView>();
					// Configure runs before Show, so the show-begin callback finds the data source
					// set.
					_socialView.Configure(this);
					dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
					dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
					dialog.SubscribeToViewEvents(this);
					dialog.Show();
				});
			}
		}

		#region IViewDismissSubscriber
        public void OnViewDismiss(GameObject view)
		{
            RemoveListeners();
			HUDStack.Instance.Remove(HUDStack.State.Social);
			var dialog = view.GetComponent<Dialog>();
			dialog.UnsubscribeToViewEvents(this);
		}
		#endregion !IViewDismissSubscriber

		#region ISocialViewDataSource

		public string ExecuteButtonText
		{
			get{ return _collectionDataSource.ExecuteButtonText; }
		}

		public void PresentCollectionViewController(SocialItemCollectionView collectionView)
		{
			_collectionViewController = new SocialItemCollectionViewController(collectionView, this);
			PresentCollection();
		}

		#region UI Button Callbacks
		public void OnClosePressed()
		{
			HideView();
		}

		public void OnToggle(bool toggleOn)
		{
			_collectionViewController.SelectAll(toggleOn);
		}

		public void OnExecuteButtonPressed()
		{
			var executionResult = _collectionViewController.ExecuteOnSelection();
			switch(executionResult)
			{
			case SocialViewFlow.SocialViewContinue:
				// On success the flow moves to the next section and refreshes, which may skip
				// empty sections or end the flow.
				_sectionType++;
				RefreshCurrentView();
				break;
			case SocialViewFlow.SocialViewDismiss:
				HideView();
				break;
			case SocialViewFlow.SocialViewDoNothing:
				break;
			}
		}

		public void UpdateSelectAll(bool toggleOn)
		{
			_socialView.UpdateSelectAll(toggleOn);
		}

		#endregion
		#endregion ISocialViewDataSource

        private void HandleOnGameContextUpdated (Dictionary<string, object> updatedKeys)
		{
            if(updatedKeys.ContainsKey("News"))
            {
                // Each News update rebuilds both sources from fresh model data before the refresh.
                _giftDataSource = new SocialGiftsCollectionDataSource();
                _requestDataSource = new SocialRequestsCollectionDataSource();
                RefreshCurrentView();
            }
        }

        private void AddListeners()
        {
            GameContextController.OnGameContextUpdated += HandleOnGameContextUpdated;
        }

        private void RemoveListeners()
        {
            GameContextController.OnGameContextUpdated -= HandleOnGameContextUpdated;
        }

		private void PresentCollection()
		{
			_collectionViewController.UpdateCollectionDelegate(_collectionDataSource);
			SocialItemCollectionViewController.Present(_collectionViewController);
		}

		private void HideView()
		{
			ProcessingViewController.Dismiss();
			if(_socialView)
				_socialView.GetComponent<Dialog>().Hide();
			else
				RemoveListeners();

			// Removes the entry queued by Present, matched by the same method group on this
			// instance.
			ViewPresentationManager.Instance.Remove(BeginProcessing);
		}

		private void RefreshCurrentView()
		{
			// Example: with 0 requests and 3 gifts, Requests advances to Gifts and the gift list
			// is shown.
			if (_sectionType == SocialSectionType.Requests)
			{
				if (_requestDataSource.GetElementsCount() > 0)
				{
					_collectionDataSource = _requestDataSource;
					ShowView();
					return;
				}

				_sectionType++; // advance to Gifts
			}

			if (_sectionType == SocialSectionType.Gifts)
			{
				if (_giftDataSource.GetElementsCount() > 0)
				{
					_collectionDataSource = _giftDataSource;
					ShowView();
					return;
				}
				_sectionType++; // advance to Friends
			}

			// end of flow so display add friends view
			HideView();
			// Both sections are empty or done, so the dialog is hidden and the add-friends screen
			// opens.
			NeighborAddFriendsViewController.Present(new NeighborAddFriendsViewController(true), ViewPresentation.Immediate);
		}
	}
}
