/*
 * Draws one order slot in the order board collection and routes its buttons to the collection
 * controller. Configure stores the slot and controller and chooses the order panel or the cooldown
 * panel by the slot's cooldown. It then fills the labels and refreshes a pool of required-item
 * cells. The pool uses this view as its delegate, building and refreshing cells by index from the
 * slot's item requirements and counting them through PoolCount. Cleanup empties the pool and drops
 * the slot before the element is reused.
 */
using System;
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// One slot of the order board: an open order (its dishes, rewards, send, finish-with-gems and
    /// discard buttons) or, while the slot rests, the time left and the speed-up button.
    /// </summary>
    public class OrderBoardSlotView : MonoBehaviour, ICollectionViewElement, IViewControllerPoolDelegate<OrderBoardRequiredItemViewController>
    {
        [SerializeField] private GameObject _orderContainer;
        [SerializeField] private FontController _nameLabel;
        [SerializeField] private RectTransform _requiredItemsContainer;
        [SerializeField] private FontController _coinLabel;
        [SerializeField] private FontController _expLabel;
        [SerializeField] private FontController _favorLabel;
        [SerializeField] private Button _sendButton;
        [SerializeField] private Button _finishButton;
        [SerializeField] private FontController _finishCostLabel;
        [SerializeField] private Button _discardButton;
        [SerializeField] private TweenController _sendTween;

        [SerializeField] private GameObject _cooldownContainer;
        [SerializeField] private CountdownLabel _cooldownLabel;
        [SerializeField] private Button _speedUpButton;
        [SerializeField] private FontController _speedUpCostLabel;

        private AppOrderSlot _slot;
        private OrderBoardCollectionViewController _controller;
        private ViewControllerPool<OrderBoardRequiredItemViewController> _requiredItems;

        public int Index { get; set; }

        private void Awake()
        {
            // The pool is built once with this view as its delegate. Its contents change only
            // through Refresh and Clear.
            _requiredItems = new ViewControllerPool<OrderBoardRequiredItemViewController>(this);
            // The view passes itself so the controller can reach PlaySend for the send animation.
            _sendButton.onClick.AddListener(() => _controller.Send(_slot, this));
            // The finish-with-gems button makes the same Send call as the send button.
            _finishButton.onClick.AddListener(() => _controller.Send(_slot, this));
            // Discard and speed-up take Index, which the collection sets on the element, rather
            // than the view itself.
            _discardButton.onClick.AddListener(() => _controller.Discard(_slot, Index));
            _speedUpButton.onClick.AddListener(() => _controller.SpeedUp(_slot, Index));
        }

        public void Configure(AppOrderSlot slot, OrderBoardCollectionViewController controller)
        {
            _slot = slot;
            _controller = controller;
            long cooldown = slot.Cooldown;
            // A cooldown of 0 shows the order and any positive cooldown shows the timer. A
            // negative value would show neither panel.
            _orderContainer.SetActive(cooldown == 0);
            _cooldownContainer.SetActive(cooldown > 0);

            _nameLabel.text = slot.Name;
            _coinLabel.text = slot.Cash.ToString();
            _expLabel.text = slot.Experience.ToString();
            _favorLabel.text = slot.FavorPoints.ToString();
            // Send is enabled only when CanComplete is true. The finish button is shown only when
            // the slot can be partly completed.
            _sendButton.interactable = slot.CanComplete();
            _finishButton.gameObject.SetActive(slot.CanPartialComplete());
            _finishCostLabel.text = slot.PartialCompleteFavorCost.ToString();
            // This runs after _slot is set, because PoolCount and the delegate methods read the
            // slot's item requirements.
            _requiredItems.Refresh();

            if (cooldown > 0)
            {
                _speedUpCostLabel.text = slot.SpeedUpCost.ToString();
                // When the countdown ends, the controller reloads this element's index so the slot
                // redraws. The lambda reads Index when it fires, not when it is set up.
                _cooldownLabel.SetupCountdown(cooldown, TimeUtils.FormatTwoDigitDHMSString, null, () => controller.ReloadIndex(Index));
            }
        }

        public void Cleanup()
        {
            _requiredItems.Clear();
            // With the slot cleared, PoolCount returns 0.
            _slot = null;
        }

        public void PlaySend(Action onDone)
        {
            _sendTween.PlayOneShot(onDone);
        }

        public OrderBoardRequiredItemViewController MakePoolableViewController(int index)
        {
            // Every cell gets ShowItemInfo as its callback, so every required item on the board
            // can be tapped.
            return new OrderBoardRequiredItemViewController(_requiredItemsContainer.gameObject, _slot.ItemRequirements[index], _controller.ShowItemInfo);
        }

        public void RefreshPoolableViewController(OrderBoardRequiredItemViewController viewController, int index)
        {
            viewController.OrderRequiredItem = _slot.ItemRequirements[index];
            viewController.Refresh();
        }

        public int PoolCount
        {
            // A null slot, before Configure or after Cleanup, gives an empty pool.
            get { return _slot == null ? 0 : _slot.ItemRequirements.Count; }
        }
    }
}
