/*
 * Acts as the social view's data source, the collection's row provider and row subscriber, and the
 * dialog's dismiss subscriber. Present queues ShowView; ShowView reads the Facebook contacts into
 * _friends, which every row callback indexes, then builds the dialog and hands this controller to
 * its SocialView. PresentCollectionViewController must run before OnToggle or
 * OnExecuteButtonPressed, because both use the collection controller it creates. Dismissal undoes
 * what ShowView set up: the HUD state, the queued entry and the event subscription.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Game;
using Belsavel.UI;
using Belsavel.UI.Snapshotter;
using Soomla.Profile;
using UnityEngine;

namespace Belsavel.Social
{
    /// <summary>
    /// The add-friends section of the social dialog: the player's Facebook friends, all selected at
    /// first, invited as neighbors with the execute button. With no friends to list nothing shows;
    /// opened outside the inbox flow while Facebook is not connected, it asks the player to connect.
    /// </summary>
    public class NeighborAddFriendsViewController : ISocialViewDataSource, ISocialCollectionDataSource, IViewEventSubscriber, IViewDismissSubscriber
    {
        /// <summary>
        /// When true, an empty contact list only removes the queued entry and never opens the
        /// Facebook login.
        /// </summary>
        private readonly bool _endOfSocialFlow;
        /// <summary>
        /// Set only by ShowView; the row count and each row's data come from it, so it is null
        /// until ShowView runs.
        /// </summary>
        private List<UserProfile> _friends;
        private SocialView _socialView;
        private SocialItemCollectionViewController _collectionViewController;

        public NeighborAddFriendsViewController(bool endOfSocialFlow)
        {
            _endOfSocialFlow = endOfSocialFlow;
        }

        /// <summary>
        /// Nothing is built here; ShowView runs when the presentation manager calls it, with the
        /// given presentation type.
        /// </summary>
        public static void Present(NeighborAddFriendsViewController controller, ViewPresentation type)
        {
            ViewPresentationManager.Instance.Push(controller.ShowView, type);
        }

        private void ShowView()
        {
            // Contacts are read again on each showing.
            _friends = SoomlaProfile.GetContacts(Provider.FACEBOOK);
            if (_friends.Count == 0)
            {
                // No dialog will exist to reach OnViewDismiss, so the queued entry has to be
                // removed here instead.
                ViewPresentationManager.Instance.Remove(ShowView);
                // A connected player with no friends sees nothing at all.
                if (!_endOfSocialFlow && !FacebookHelper.Instance.IsConnected)
                {
                    FBLoginViewController.Present(new FBLoginViewController(), ViewPresentation.Immediate);
                }
                return;
            }
            MainCanvasSnapshotter.PauseAndDisplay();
            ViewManagerRegistry.MainViewManager.Create<Dialog>("SocialDialog", dialog =>
            {
                // Pushed here and removed in OnViewDismiss, so each shown dialog leaves the HUD
                // stack as it found it.
                HUDStack.Instance.Push(HUDStack.State.Neighbor);
                _socialView = dialog.GetComponent<SocialView>();
                _socialView.Configure(this);
                dialog.GetOrAddComponent<AndroidBackDefaultHideBehavior>();
                dialog.GetOrAddComponent<SnapshotRemovalBehavior>();
                // This subscription is what makes OnViewDismiss run, and OnViewDismiss undoes it.
                dialog.SubscribeToViewEvents(this);
                dialog.Show();
            });
        }

        public void OnViewDismiss(GameObject view)
        {
            HUDStack.Instance.Remove(HUDStack.State.Neighbor);
            ViewPresentationManager.Instance.Remove(ShowView);
            view.GetComponent<Dialog>().UnsubscribeToViewEvents(this);
        }

        #region ISocialViewDataSource

        public string ExecuteButtonText
        {
            get { return AppStrings.Instance.StringForKey("SOCIAL:INVITE_FRIENDS"); }
        }

        public void PresentCollectionViewController(SocialItemCollectionView collectionView)
        {
            // This controller is passed both as the collection's data source and, through
            // UpdateCollectionDelegate, as its delegate.
            _collectionViewController = new SocialItemCollectionViewController(collectionView, this);
            _collectionViewController.UpdateCollectionDelegate(this);
            SocialItemCollectionViewController.Present(_collectionViewController);
        }

        public void OnClosePressed()
        {
            _socialView.GetComponent<Dialog>().Hide();
        }

        public void OnToggle(bool toggleOn)
        {
            _collectionViewController.SelectAll(toggleOn);
        }

        public void OnExecuteButtonPressed()
        {
            // Both SocialViewContinue and SocialViewDismiss close this dialog; only
            // SocialViewDoNothing keeps it open.
            if (_collectionViewController.ExecuteOnSelection() != SocialViewFlow.SocialViewDoNothing)
            {
                OnClosePressed();
            }
        }

        public void UpdateSelectAll(bool toggleOn)
        {
            _socialView.UpdateSelectAll(toggleOn);
        }

        #endregion

        #region ISocialCollectionDataSource

        public ISocialSelectionDelegate SelectionDelegate { get; set; }

        /// <summary>
        /// Ids already in the set stay, and the HashSet ignores duplicates.
        /// </summary>
        public void SelectAll(HashSet<string> selectedItems)
        {
            foreach (UserProfile friend in _friends)
            {
                selectedItems.Add(friend.ProfileId);
            }
        }

        /// <summary>Invites the selected friends; the flow ends after.</summary>
        public bool OnExecuteTapped(HashSet<string> selectedItems)
        {
            // The confirmation appears only when Invite returns true; for example, 3 selected ids
            // give FRIENDS_INVITED formatted with 3.
            if (SoomlaProfile.Invite(Provider.FACEBOOK, AppStrings.Instance.StringForKey("SOCIAL:INVITE_MESSAGE"),
                    AppStrings.Instance.StringForKey("SOCIAL:INVITE_FRIENDS"), selectedItems))
            {
                string text = AppStrings.Instance.StringForKey("SOCIAL:FRIENDS_INVITED", selectedItems.Count);
                MessageSliderViewController.Present(new MessageSliderViewController(text, SocialGiftsCollectionDataSource.socialImage), ViewPresentation.Immediate);
            }
            // Returns false whether or not the invite succeeded.
            return false;
        }

        public int GetElementsCount()
        {
            return _friends.Count;
        }

        public string GetElementName(int index)
        {
            // Every row names the same prefab, so a CollectionView reload keeps its existing
            // elements.
            return "SocialFriendCell";
        }

        public string GetStandinName(int index)
        {
            return "-------";
        }

        /// <summary>
        /// Every row has the same fixed size of 440 by 100.
        /// </summary>
        public Size GetElementSize(int index)
        {
            return new Size(440, 100);
        }

        public Size GetElementMinSize(int index)
        {
            return new Size(440, 100);
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 440;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 100;
        }

        public void OnSetupElement(ICollectionViewElement element)
        {
            // element.Index is the data index CollectionView assigns before calling this. A friend
            // with an empty last name gives "First " and is trimmed to "First".
            UserProfile friend = _friends[element.Index];
            ((SocialFriendItemView)element).Configure(new SocialFriendItemViewConfig
            {
                selectionDelegate = SelectionDelegate,
                friendId = friend.ProfileId,
                imagePath = FacebookDisplayInfoHelper.GetProfileImageLink(friend.ProfileId),
                friendName = FacebookDisplayInfoHelper.GetFriendNameOrDefault((friend.FirstName + " " + friend.LastName).Trim()),
                defaultSelected = SelectionDelegate.IsSocialIdSelected(friend.ProfileId)
            });
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
        }

        #endregion
    }
}
