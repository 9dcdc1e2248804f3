using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Social
{
    /// <summary>A gift row of the social dialog: sender, gift item and amount, and its selection toggle.</summary>
    public class SocialCurrencyGiftItemView : MonoBehaviour, IConfigurable<SocialCurrencyGiftItemViewConfig>, ICollectionViewElement
    {
        public int Index { get; set; }

        [SerializeField]
        private Toggle _selection;
        [SerializeField]
        private Image _friendImage;
        [SerializeField]
        private Image _defaultFriendImage;
        [SerializeField]
        private FontController _friendName;
        [SerializeField]
        private Image _giftImage;
        [SerializeField]
        private FontController _giftAmount;
        [SerializeField]
        private FontController _senderLevel;

        private ISocialSelectionDelegate _selectionDelegate;
        private string _requestId;

        /// <summary>Rows are recycled, so every field is set again, the selection from the delegate.</summary>
        public void Configure(SocialCurrencyGiftItemViewConfig config)
        {
            _selectionDelegate = config.selectionDelegate;
            _requestId = config.requestId;
            _selection.SetIsOn(config.defaultSelected);
            _friendName.text = config.friendName;
            bool hasImage = !string.IsNullOrEmpty(config.imagePath);
            // A download for the row's earlier friend is stopped first.
            StopAllCoroutines();
            if (hasImage)
            {
                StartCoroutine(FacebookHelper.Instance.DownloadProfileImage(config.imagePath, _friendImage, "guide_sam_thumb.png"));
            }
            _friendImage.gameObject.SetActive(hasImage);
            _defaultFriendImage.gameObject.SetActive(!hasImage);
            _giftImage.AsyncLoadSprite(config.giftImagePath);
            _giftAmount.text = config.giftAmount.ToString();
            _senderLevel.text = config.senderLevel.ToString();
        }

        /// <summary>Wired to the toggle; only a change the player touched changes the selection.</summary>
        public void OnToggled(bool toggleOn)
        {
            if (!_selection.WasTouched())
            {
                return;
            }
            if (toggleOn)
            {
                _selectionDelegate.AddSelectedSocialId(_requestId);
            }
            else
            {
                _selectionDelegate.RemoveSelectedSocialId(_requestId);
            }
        }
    }
}
