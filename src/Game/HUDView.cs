/*
 * Displays the HUD from values supplied by a HUDViewController and forwards button presses back to
 * it. Configure stores the controller and reruns each refresh section: currency and level labels,
 * the shop badge, attached views, social buttons and event buttons. Refresh first marks the
 * controller dirty, then does the same, and does nothing until Configure has run once. Animation
 * is updated separately: RefreshAnimationState fires an animator trigger named by the controller's
 * CurrentState and re-evaluates the quest arrow. Awake also registers the coin and experience
 * image transforms in a shared registry, and OnDestroy unregisters them.
 */
using UnityEngine;
using UnityEngine.UI;
using Belsavel.UI;
using Belsavel.Core;


namespace Belsavel.Game {
    public class HUDView : MonoBehaviour, IConfigurable<HUDViewController>
    {
        HUDViewController _controller;

        #region Debug
        /// <summary>
        /// Not read by the view itself; both are published through the registry under fixed keys in
        /// Awake.
        /// </summary>
        [SerializeField] RectTransform _coinImage;
        [SerializeField] RectTransform _expImage;
        #endregion
        
        // Currency
        [SerializeField] FontController _coinLabel;
        [SerializeField] FontController _gemLabel;
        [SerializeField] FontController _extraCurrency1;
        [SerializeField] FontController _extraCurrency2;
        [SerializeField] FontController _extraCurrency3;

        // Social
        [SerializeField] FontController _socialLabel;

        // Level & Experience
        [SerializeField] FontController _levelLabel;
        [SerializeField] FontController _expLabel;
        [SerializeField] Slider         _expProgressBar;

        [SerializeField] TweenController _questArrowTweenController;
        [SerializeField] GameObject _questProgressArrow;
        [SerializeField] GameObject _questNewArrow;

        /// <summary>
        /// The badge shown or hidden is this label's parent object, not the label itself.
        /// </summary>
        [SerializeField] FontController _newItemLabel;
        [SerializeField] ViewManager _hudViewMananger;

        [SerializeField] GameObject _socialConnectButton;
        [SerializeField] GameObject _socialConnectButtonWithReward;
        [SerializeField] GameObject _messageCenterButton;
        [SerializeField] GameObject _messageCenterNotification;
        [SerializeField] FontController _messageCenterNotificationText;

        /// <summary>
        /// Its local position and rect size are used to compute GemPosition.
        /// </summary>
        [SerializeField] RectTransform _gemButtonTransform;

        [SerializeField] GameObject _valuePackButton;
        [SerializeField] GameObject _valuePackTimerContainer;
        [SerializeField] CountdownLabel _valuePackTimerLabel;

        [SerializeField] GameObject _limitedTimeButton;
        [SerializeField] GameObject _limitedTimerContainer;
        [SerializeField] CountdownLabel _limitedTimerLabel;

        /// <summary>
        /// Whichever quest arrow is currently shown, or null when neither is active. It is shared
        /// by RefreshQuestArrow and the tween completion callback.
        /// </summary>
        GameObject _activeQuestArrow = null;


        /// <summary>
        /// Added if missing, so SetTrigger in RefreshAnimationState has an adapter even without one
        /// set up on the object.
        /// </summary>
        AnimatorStateMachineAdapter _adapter = null;


        void Awake() {
            _adapter = gameObject.GetOrAddComponent<AnimatorStateMachineAdapter>();

            Registry<RectTransform>.Instance.Register("HUD_CASH_IMAGE", _coinImage);
            Registry<RectTransform>.Instance.Register("HUD_EXPERIENCE_IMAGE", _expImage);
        }

        /// <summary>
        /// The same key and transform pairs as in Awake are unregistered, so each registration is
        /// matched.
        /// </summary>
        void OnDestroy() {
            Registry<RectTransform>.Instance.Unregister("HUD_CASH_IMAGE", _coinImage);
            Registry<RectTransform>.Instance.Unregister("HUD_EXPERIENCE_IMAGE", _expImage);
        }

        #region HUD Refreshing
        public void Configure(HUDViewController controller) {
            _controller = controller;

            RefreshCurrency();
            RefreshShopNewItemCount();
            RefreshHUDViewManager();
            RefreshSocial();
            RefreshEventUI();
        }
        /// <summary>
        /// SetDirty runs before Configure so the controller's values are marked for update before
        /// the view reads them again.
        /// </summary>
        public void Refresh() {
            if (_controller == null) {
                return;
            }

            _controller.SetDirty();
            Configure(_controller);
        }
        /// <summary>
        /// A null or empty state skips the trigger but still re-evaluates the quest arrow.
        /// </summary>
        public void RefreshAnimationState() {
            string state = _controller.CurrentState;
            if (!string.IsNullOrEmpty(state)) {
                _adapter.SetTrigger(state);
            }

            RefreshQuestArrow();
        }
        void RefreshCurrency() {
            _coinLabel.text = _controller.CashAmount.ToString();
            _gemLabel.text = _controller.FavorAmount.ToString();
            _extraCurrency1.text = _controller.ExtraCurrency1Amount.ToString();
            _extraCurrency2.text = _controller.ExtraCurrency2Amount.ToString();
            _extraCurrency3.text = _controller.ExtraCurrency3Amount.ToString();
            
            _levelLabel.text = _controller.Level.ToString();
            _expLabel.text = _controller.Experience.ToString();
            _expProgressBar.value = _controller.ExperienceProgress;
            // Formats the social amount against its maximum, so 3 and 10 show as "3/10".
            _socialLabel.text = string.Format("{0}/{1}", _controller.SocialAmount, _controller.SocialMax);
        }

        /// <summary>
        /// Any shown arrow is hidden and its tween stopped before the new status is applied. HasNew
        /// and InProgress each pick their own arrow; any other status leaves no arrow. The chosen
        /// arrow is played once and hidden again by OnArrowCompletePlaying.
        /// </summary>
        void RefreshQuestArrow() {
            if (_activeQuestArrow != null) {
                _questArrowTweenController.Play = false;
                _activeQuestArrow.SetActive(false);
            }

            if (_controller.ShouldShowQuestArrow()) {

                switch (_controller.QuestStatus) {
                    case QuestArrowModel.QuestStatus.HasNew:
                        _activeQuestArrow = _questNewArrow;
                        break;
                    case QuestArrowModel.QuestStatus.InProgress:
                        _activeQuestArrow = _questProgressArrow;
                        break;
                    default:
                        _activeQuestArrow = null;
                        break;
                }

                if (_activeQuestArrow != null) {
                    _activeQuestArrow.SetActive(true);
                    _questArrowTweenController.PlayOneShot(OnArrowCompletePlaying);
                }
            }
        }
        void RefreshHUDViewManager() {
            _controller.UpdateHUDViewManager(_hudViewMananger.GetAttachedViews());
        }

        /// <summary>
        /// Runs when the one-shot tween ends. It hides the arrow, clears it so the next refresh
        /// starts fresh, and then notifies the controller.
        /// </summary>
        void OnArrowCompletePlaying() {
            _questArrowTweenController.Play = false;
            if (_activeQuestArrow != null) {
                _activeQuestArrow.SetActive(false);
                _activeQuestArrow = null;
            }

            _controller.OnArrowCompletePlaying();
        }

        /// <summary>
        /// A count of 0 hides the badge and leaves the label text unchanged. Any other count shows
        /// the badge with that number.
        /// </summary>
        void RefreshShopNewItemCount() {
            int count = _controller.GetUnviewedUnlockedItems();
            _newItemLabel.gameObject.transform.parent.gameObject.SetActive(count != 0);
            if (count != 0) {
                _newItemLabel.text = count.ToString();
            }
        }

        void RefreshSocial()
        {
            _socialConnectButton.SetActive(_controller.ShouldDisplaySocialConnectedWithoutReward);
            _socialConnectButtonWithReward.SetActive(_controller.ShouldDisplaySocialConnectedWithReward);
            _messageCenterButton.SetActive(_controller.ShouldDisplayMessageCenter);

            // The notification count text is written only when the notification is shown.
            if (_controller.ShouldDisplayMessageCenterNotification)
            {
                _messageCenterNotification.SetActive(true);
                _messageCenterNotificationText.text = _controller.MessageCenterCount.ToString();
            }
            else
            {
                _messageCenterNotification.SetActive(false);
            }
        }

        /// <summary>
        /// Each event button appears only when its event exists. The countdown container appears
        /// only when the remaining time is above 0, so a time of 0 shows the button without a
        /// timer.
        /// </summary>
        void RefreshEventUI()
        {
            if (_controller.HasValuePack)
            {
                _valuePackButton.SetActive(true);

                if(_controller.ValuePackRemainingTime > 0)
                {
                    _valuePackTimerContainer.SetActive(true);
                    _valuePackTimerLabel.SetupCountdown(_controller.ValuePackRemainingTime, TimeUtils.FormatTwoDigitDHMSString);
                }
                else
                {
                    _valuePackTimerContainer.SetActive(false);
                }
            }
            else
            {
                _valuePackButton.SetActive(false);
            }

            if (_controller.HasLimitedTimeEvent)
            {
                _limitedTimeButton.SetActive(true);

                if (_controller.LimitedTimeEventRemainingTime > 0)
                {
                    _limitedTimerContainer.SetActive(true);
                    _limitedTimerLabel.SetupCountdown(_controller.LimitedTimeEventRemainingTime, TimeUtils.FormatTwoDigitDHMSString);

                    // The featured button image is loaded only while the limited-time countdown is
                    // positive.
                    _limitedTimeButton.GetComponent<Image>().AsyncLoadSprite(_controller.CurrentFeaturedHUDButtonImage);
                }
                else
                {
                    _limitedTimerContainer.SetActive(false);
                }
            }
            else
            {
                _limitedTimeButton.SetActive(false);
            }

        }
        #endregion
        
        #region HUD Actions
        public void OnExpButtonPressed() {
        }

        public void OnCoinButtonPressed() {
            _controller.OpenCoinShopDialog();
        }

        public void OnGemButtonPressed() {
            _controller.OpenGemShopDialog();
        }

        public void OnExtraCurrencyButtonPressed() {
        }

        public void OnQuickServeButtonPressed() {
            _controller.OpenSocialFriendsDialog();
        }

        public void OnMessageCenterButtonPressed()
        {
            _controller.OpenSocialDialog();
        }

        public void OnNeighborButtonPressed() {
            _controller.OpenNeighborDialog();
        }

        public void OnSettingsButtonPressed() {
            _controller.OpenSettingsDialog();
        }

        public void OnShopButtonPressed() {
            _controller.OpenShopDialog();
        }

        /// <summary>
        /// The arrow tween is reset before the quest dialog opens.
        /// </summary>
        public void OnQuestButtonPressed() {
            _questArrowTweenController.ResetController();
            _controller.OpenQuestDialog();
        }

        public void OnStarRatingButtonPressed() {
            _controller.OpenStarRatingDialog();
        }

        public void OnValuePackButtonPressed()
        {
            _controller.OpenValuePackDialog();
        }

        public void OnLimitedTimeButtonPressed()
        {
            _controller.CurrentFeaturedHUDButtonAction();
        }

        #endregion

        /// <summary>
        /// Local-space point a quarter of the button's width right of and half its height below its
        /// local position. For example, position (100, 50, 0) and rect 40 by 20 give (110, 40, 0).
        /// </summary>
        public Vector3 GemPosition
        {
            get
            {
                Vector3 gemPosition = new Vector3(_gemButtonTransform.transform.localPosition.x + _gemButtonTransform.rect.width / 4,
                                                  _gemButtonTransform.transform.localPosition.y - _gemButtonTransform.rect.height / 2,
                                                  _gemButtonTransform.transform.localPosition.z);
                return gemPosition;
            }
        }
    }
}
