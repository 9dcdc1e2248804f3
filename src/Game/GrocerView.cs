using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The grocer popup: a carousel of grocers with the previous, current and next one at three
    /// anchors, paging buttons, and the pantry fill of the current grocer's ingredients.
    /// </summary>
    public class GrocerView : MonoBehaviour, IConfigurable<GrocerViewController>
    {
        [SerializeField] private CollectionView _collectionView;
        [SerializeField] private GridLayoutGroup _layout;
        [SerializeField] private RectTransform _previousAnchor;
        [SerializeField] private RectTransform _currentAnchor;
        [SerializeField] private RectTransform _nextAnchor;

        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _previousButton;
        [SerializeField] private Button _nextButton;
        [SerializeField] private Button _storageButton;
        [SerializeField] private FontController _storageLabel;
        [SerializeField] private GameObject _storageFullIcon;
        [SerializeField] private TweenController _storageLabelTween;

        private GrocerViewController _controller;

        /// <summary>
        /// The carousel slots in order: the start index is one before the current grocer, so the
        /// current one lands in the middle.
        /// </summary>
        public RectTransform[] AnimationAnchors
        {
            get { return new[] { _previousAnchor, _currentAnchor, _nextAnchor }; }
        }

        public GridLayoutGroup Layout
        {
            get { return _layout; }
        }

        private void Awake()
        {
            _closeButton.onClick.AddListener(OnCloseClicked);
            _previousButton.onClick.AddListener(() =>
            {
                _controller.OnPrevGrocerModel();
                Refresh();
            });
            _nextButton.onClick.AddListener(() =>
            {
                _controller.OnNextGrocerModel();
                Refresh();
            });
            _storageButton.onClick.AddListener(() => _controller.OpenStorageView());
        }

        public void Configure(GrocerViewController controller)
        {
            _controller = controller;
            Refresh();
        }

        /// <summary>
        /// Lays the carousel out again around the current grocer.
        /// </summary>
        public void Refresh()
        {
            _closeButton.gameObject.SetActive(_controller.ShouldShowCloseButton());
            _previousButton.gameObject.SetActive(!_controller.IsSingleElementCollection);
            _nextButton.gameObject.SetActive(!_controller.IsSingleElementCollection);
            _storageButton.gameObject.SetActive(_controller.ShouldShowStorageButton());

            _collectionView.ElementCallbackSubscriber = _controller;
            _collectionView.DataProvider = _controller;
            _collectionView.ReloadData();
            RefreshText();
        }

        public void RefreshText()
        {
            _storageLabel.text = AppStrings.Instance.StringForKey("STORAGE:STORAGE_AMOUNT", _controller.GetCurrentStorageCount(), _controller.GetStorageCapacity());
            _storageFullIcon.SetActive(_controller.IsStorageOverCapacity());
        }

        /// <summary>
        /// Draws the eye to the pantry count after a purchase.
        /// </summary>
        public void JiggleText()
        {
            _storageLabelTween.PlayOneShot(_storageLabelTween.ResetController);
        }

        public void OnCloseClicked()
        {
            GetComponent<ReusableView>().Hide();
        }
    }
}
