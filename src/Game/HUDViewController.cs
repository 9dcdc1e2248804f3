using System;
using System.Collections.Generic;
using System.Linq;
using Belsavel.Core;
using Belsavel.Social;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The HUD's data and buttons: wallet, level and experience, social points, quest arrow,
    /// badges for new shop items and social messages, the value pack and featured event buttons.
    /// The HUD follows the HUD state stack, Idle at its bottom, and refreshes when a shown value changes.
    /// </summary>
    public class HUDViewController
    {
        private const int kFeaturedSlot = 0;
        private const string kHUDViewManagerName = "HUDViewManager";

        private HUDView _hudView;
        private int _unviewedUnlockedItems = -1;
        private int _messageCenterCount = -1;

        /// <summary>
        /// The featured event buttons; the first one is shown.
        /// </summary>
        public FeaturedButtonManager FeaturedButtons { get; } = new FeaturedButtonManager();

        /// <summary>
        /// The HUD is always on screen, so it is shown at once rather than queued.
        /// </summary>
        public static void Present(HUDViewController controller)
        {
            controller.ShowView();
        }

        public static void Hide()
        {
            HUDStack.Instance.Push(HUDStack.State.Hidden);
        }

        public static void Unhide()
        {
            HUDStack.Instance.Remove(HUDStack.State.Hidden);
        }

        private void ShowView()
        {
            ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>("HUDView", view =>
            {
                // The HUD's own view manager is the one the sliders ask for by name.
                view.GetComponentInChildren<ViewManager>(true).name = kHUDViewManagerName;
                _hudView = view.GetComponent<HUDView>();
                _hudView.Configure(this);
                HUDStack.Instance.Initialize(HUDStack.State.Idle);
                HUDStack.Instance.OnStackChanged += OnHUDStackChanged;
                QuestArrow.StatusChanged += _hudView.RefreshAnimationState;
                view.GetOrAddComponent<HUDValueWatcher>().ValuesChanged = _hudView.Refresh;
                view.Show();
                _hudView.RefreshAnimationState();
            });
        }

        private void OnHUDStackChanged(ListenerStackActionType action, int index)
        {
            _hudView.Refresh();
            _hudView.RefreshAnimationState();
        }

        private QuestArrowModel QuestArrow
        {
            get { return QuestUIManager.Instance.QuestArrowModel; }
        }

        /// <summary>
        /// Drops the cached counts so the next read looks again.
        /// </summary>
        public void SetDirty()
        {
            _unviewedUnlockedItems = -1;
            _messageCenterCount = -1;
        }

        /// <summary>
        /// The animator trigger of the HUD state on top of the stack, or null with none.
        /// </summary>
        public string CurrentState
        {
            get
            {
                HUDStack.State state = HUDStack.Instance.CurrentState;
                return state == null ? null : state.ToString();
            }
        }

        /// <summary>
        /// Sliders in the HUD's own view manager close while a dialog hides the HUD.
        /// </summary>
        public void UpdateHUDViewManager(List<ReusableView> attachedViews)
        {
            if (HUDStack.Instance.CurrentState != HUDStack.State.Hidden)
            {
                return;
            }
            foreach (ReusableView view in attachedViews)
            {
                view.Hide();
            }
        }

        #region Values

        public int CashAmount
        {
            get { return UserInfo.Instance.Cash; }
        }

        public int FavorAmount
        {
            get { return UserInfo.Instance.FavorAmount; }
        }

        public int ExtraCurrency1Amount
        {
            get { return UserInfo.Instance.Food; }
        }

        /// <summary>
        /// The HUD has room for three extra currencies; the game has only food, so these stay 0.
        /// </summary>
        public int ExtraCurrency2Amount
        {
            get { return 0; }
        }

        public int ExtraCurrency3Amount
        {
            get { return 0; }
        }

        public int Level
        {
            get { return UserInfo.Instance.Level; }
        }

        public int Experience
        {
            get { return UserInfo.Instance.Experience; }
        }

        public float ExperienceProgress
        {
            get { return LevelScheduleManager.Instance.GetExperiencePercentage(Level, Experience); }
        }

        public int SocialAmount
        {
            get { return AppUserInfo.Instance.SocialPoint; }
        }

        public int SocialMax
        {
            get { return AppConstants.Instance.SocialPointsCap; }
        }

        #endregion

        #region Quest arrow and badges

        public bool ShouldShowQuestArrow()
        {
            return QuestArrow.ShouldShowArrow;
        }

        public QuestArrowModel.QuestStatus QuestStatus
        {
            get { return QuestArrow.Status; }
        }

        /// <summary>
        /// The arrow plays once for each change of status.
        /// </summary>
        public void OnArrowCompletePlaying()
        {
            QuestArrow.Clear();
        }

        public int GetUnviewedUnlockedItems()
        {
            if (_unviewedUnlockedItems < 0)
            {
                _unviewedUnlockedItems = AppItemList.Instance.Items.Count(item => item.IsStoreItem && item.IsNewInStore);
            }
            return _unviewedUnlockedItems;
        }

        private bool CanConnect
        {
            get { return AppConstants.Instance.IsFacebookSupported && !FacebookHelper.Instance.IsConnected; }
        }

        public bool ShouldDisplaySocialConnectedWithoutReward
        {
            get { return CanConnect && !FacebookHelper.Instance.ShouldAwardLoginIncentive(); }
        }

        public bool ShouldDisplaySocialConnectedWithReward
        {
            get { return CanConnect && FacebookHelper.Instance.ShouldAwardLoginIncentive(); }
        }

        public bool ShouldDisplayMessageCenter
        {
            get { return AppConstants.Instance.IsFacebookSupported && FacebookHelper.Instance.IsConnected; }
        }

        public bool ShouldDisplayMessageCenterNotification
        {
            get { return ShouldDisplayMessageCenter && MessageCenterCount > 0; }
        }

        /// <summary>
        /// Gifts and requests waiting in the social inbox.
        /// </summary>
        public int MessageCenterCount
        {
            get
            {
                if (_messageCenterCount < 0)
                {
                    _messageCenterCount = FBGiftingModel.Instance.AcceptAndResendGiftEntries().Count + FBGiftingModel.Instance.RequestEntries().Count;
                }
                return _messageCenterCount;
            }
        }

        #endregion

        #region Value pack and featured event

        /// <summary>
        /// Featured shop items on sale for a limited time that has not run out.
        /// </summary>
        private IEnumerable<AppItemMessage> ValuePackItems
        {
            get
            {
                return AppCategorySlotList.Instance.GetFeaturedItems()
                    .Where(item => item.IsOnSale && item.IsLimitedTimeItem && item.LimitedTimeEndTime > TimeUtils.Now);
            }
        }

        public bool HasValuePack
        {
            get { return ValuePackItems.Any(); }
        }

        public long ValuePackRemainingTime
        {
            get { return HasValuePack ? ValuePackItems.Min(item => item.LimitedTimeEndTime) - TimeUtils.Now : 0; }
        }

        public bool HasLimitedTimeEvent
        {
            get { return FeaturedButtons.HasFeaturedButton; }
        }

        public long LimitedTimeEventRemainingTime
        {
            get { return FeaturedButtons.CurrentTimeRemaining; }
        }

        public string CurrentFeaturedHUDButtonImage
        {
            get { return FeaturedButtons.CurrentButtonImageName; }
        }

        public void CurrentFeaturedHUDButtonAction()
        {
            FeaturedButtons.CurrentButtonAction();
        }

        #endregion

        #region Buttons

        public void OpenCoinShopDialog()
        {
            CurrencyShopViewController.Present(new CurrencyShopViewController(false), ViewPresentation.Immediate);
        }

        public void OpenGemShopDialog()
        {
            CurrencyShopViewController.Present(new CurrencyShopViewController(true), ViewPresentation.Immediate);
        }

        public void OpenSocialFriendsDialog()
        {
            OpenSocial(() => SocialViewController.Present(new SocialViewController(), ViewPresentation.Immediate));
        }

        public void OpenSocialDialog()
        {
            OpenSocial(() => SocialViewController.Present(new SocialViewController(), ViewPresentation.Immediate));
        }

        public void OpenNeighborDialog()
        {
            OpenSocial(() => NeighborAddFriendsViewController.Present(new NeighborAddFriendsViewController(false), ViewPresentation.Immediate));
        }

        public void OpenSettingsDialog()
        {
            SettingsViewController.Present(new SettingsViewController(), ViewPresentation.Immediate);
        }

        public void OpenShopDialog()
        {
            ShopViewController.Present(new ShopViewController(), ViewPresentation.Immediate);
        }

        public void OpenQuestDialog()
        {
            QuestUIManager.Instance.PresentQuestViewController();
        }

        public void OpenStarRatingDialog()
        {
            StarRatingViewController.Present(new StarRatingViewController(), ViewPresentation.Immediate);
        }

        /// <summary>
        /// Opens the featured shop tab with an arrow on the offer that ends first.
        /// </summary>
        public void OpenValuePackDialog()
        {
            AppItemMessage offer = ValuePackItems.OrderBy(item => item.LimitedTimeEndTime).FirstOrDefault();
            if (offer != null)
            {
                int itemIndex = AppCategorySlotList.Instance.GetItemIndex(kFeaturedSlot, offer.ItemId);
                ShopViewController.Present(new ShopViewController(kFeaturedSlot, itemIndex, true), ViewPresentation.Immediate);
            }
        }

        /// <summary>
        /// Social play needs Facebook: where it is missing the player hears it is coming, and
        /// otherwise is asked to connect first.
        /// </summary>
        private void OpenSocial(Action open)
        {
            if (!AppConstants.Instance.IsFacebookSupported)
            {
                SocialComingSoonViewController.Present(new SocialComingSoonViewController(), ViewPresentation.Immediate);
            }
            else if (!FacebookHelper.Instance.IsConnected)
            {
                FBLoginViewController.Present(new FBLoginViewController(), ViewPresentation.Immediate);
            }
            else
            {
                open();
            }
        }

        #endregion
    }
}
