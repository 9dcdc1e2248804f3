using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// The buy, rotate and cancel buttons that follow an item being placed.
    /// </summary>
    public class ItemMoveView : MonoBehaviour, IConfigurable<ItemMoveViewController>
    {
        [SerializeField] private Button _buyButton;
        [SerializeField] private Button _rotateButton;
        [SerializeField] private Button _cancelButton;

        private ItemMoveViewController _controller;

        private void Awake()
        {
            _buyButton.onClick.AddListener(() => _controller.BuyTapped());
            _rotateButton.onClick.AddListener(OnRotateTapped);
            _cancelButton.onClick.AddListener(() => _controller.CancelTapped());
        }

        public void Configure(ItemMoveViewController controller)
        {
            _controller = controller;
        }

        public void BuyEnabled(bool isEnabled)
        {
            _buyButton.interactable = isEnabled;
        }

        /// <summary>
        /// Rotation shows only for items that can turn; buying needs a valid spot.
        /// </summary>
        public void VerifyEnabled()
        {
            _rotateButton.gameObject.SetActive(_controller.IsRotateEnabled());
            BuyEnabled(_controller.IsBuyEnabled());
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// The turn is immediate, so the spot is checked again right after it.
        /// </summary>
        private void OnRotateTapped()
        {
            _controller.RotateTapped();
            _controller.HandleRotateComplete();
        }
    }
}
