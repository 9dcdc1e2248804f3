/*
 * These two classes drive the scrolling selection list of the social dialog.
 * SocialItemCollectionView wraps a CollectionView on the same object and takes its provider and
 * callback receiver from a data source. SocialItemCollectionViewController holds the set of
 * selected ids and feeds the current section's data source to that view. It reports select-all
 * state back to the owning view data source. On execute it hands the selection to the section's
 * data source. UpdateCollectionDelegate must be called before Present or any selection call,
 * because it creates the selection set.
 */
using System;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Social
{
    
    public class SocialItemCollectionView : MonoBehaviour, IConfigurable<ISocialItemCollectionViewDataSource>
    {
        private CollectionView _collectionView;

        private void Awake()
        {
            _collectionView = gameObject.GetComponent<CollectionView>();
        }

        public void Configure(ISocialItemCollectionViewDataSource dataSource)
        {   
            // Configure does not reload. ReloadData or ReloadIndex must follow to show rows.
            _collectionView.ElementCallbackSubscriber = dataSource.CollectionElementCallbackSubscriber;
            _collectionView.DataProvider = dataSource.CollectionViewDataProvider;
        }

        public void ReloadData()
        {
            _collectionView.ReloadData();
        }

        public void ReloadIndex(int index)
        {
            _collectionView.ReloadIndex(index);
        }
    }

	public class SocialItemCollectionViewController : ISocialSelectionDelegate, ISocialItemCollectionViewDataSource
	{
		private SocialItemCollectionView _collectionView;
		private ISocialViewDataSource _socialViewDataSource;
		private ISocialCollectionDataSource _socialCollectionDelegate;

		private HashSet<string> _selectedSocialIds;

		public static void Present(SocialItemCollectionViewController controller)
		{
			controller.ShowView();
		}

		public SocialItemCollectionViewController(SocialItemCollectionView inView, ISocialViewDataSource dataSource)
		{
			_collectionView = inView;
			_socialViewDataSource = dataSource;
		}

		public void UpdateCollectionDelegate(ISocialCollectionDataSource socialCollectionDelegate)
		{
			_socialCollectionDelegate = socialCollectionDelegate;
			// Each section gets a new set, so switching sections drops the earlier selection.
			_selectedSocialIds = new HashSet<string>();
			// The data source reads each row's selected state back through this controller.
			_socialCollectionDelegate.SelectionDelegate = this;
		}

		#region ISocialCollectionViewDataSource
		public ICollectionViewDataProvider CollectionViewDataProvider
		{
			// The same section data source is both the provider and the element callback receiver.
			get{ return _socialCollectionDelegate; }
		}

		public ICollectionElementCallbackSubscriber CollectionElementCallbackSubscriber
		{
            get { return _socialCollectionDelegate; }
		}
		#endregion ISocialCollectionViewDataSource

		#region ISocialSelectionDelegate
		public bool AddSelectedSocialId(string socialId)
		{
			_selectedSocialIds.Add(socialId);
			UpdateSelectAll();
			// This always reports success. Adding a duplicate id leaves the set unchanged.
			return true;
		}
		public bool RemoveSelectedSocialId(string socialId)
		{
			_selectedSocialIds.Remove(socialId);
			UpdateSelectAll();
			return true;
		}
		public bool IsSocialIdSelected(string socialId)
		{
			return _selectedSocialIds.Contains(socialId);
		}
		#endregion ISocialSelectionDelegate

		// return: SocialViewFlow indicating whether data was refreshed successfully
		public SocialViewFlow ExecuteOnSelection()
		{
			// With an empty selection an error is shown and DoNothing is returned without calling
			// the data source.
			if(_selectedSocialIds.Count > 0)
			{
				// check if there was an issue
				if(_socialCollectionDelegate.OnExecuteTapped(_selectedSocialIds))
					return SocialViewFlow.SocialViewContinue;
				else
					return SocialViewFlow.SocialViewDismiss;
			}
			else
				NothingSelectedError();
			return SocialViewFlow.SocialViewDoNothing;
		}

		public void SelectAll(bool toggleOn)
		{
			// Turning on adds every id of the section to the existing set, and turning off clears
			// it. Both paths reload so the rows show the new state.
			if (toggleOn)
				_socialCollectionDelegate.SelectAll(_selectedSocialIds);
			else
				_selectedSocialIds.Clear();

			_collectionView.ReloadData();
		}

		private void UpdateCollectionData()
		{
			// On first show every row starts selected, matching the select-all toggle that
			// SocialView turns on in Configure.
			SelectAll(true);
			_collectionView.ReloadData();
		}

		private void ShowView()
		{
            _collectionView.Configure(this);
            UpdateCollectionData();
		}

		private void UpdateSelectAll()
		{
			// Select-all shows as on only when the selection count equals the row count, e.g. 5 of
			// 5. With 4 of 5 it shows off.
			_socialViewDataSource.UpdateSelectAll(_selectedSocialIds.Count == _socialCollectionDelegate.GetElementsCount());
		}

		private void NothingSelectedError()
		{
            var error = new MessageViewController(AppSharedStrings.FailMessageTitle,
                    AppSharedStrings.FailMessageBodySocialNoSelections, "MessageDialog",
                    null, null, null, null);
            MessageViewController.Present(error, ViewPresentation.Immediate);
		}
	}

}
