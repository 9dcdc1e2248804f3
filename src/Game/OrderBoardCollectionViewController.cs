/*
 * Connects the order board dialog to OrderBoardManager. The collection reads the slot count from
 * the manager, and each slot view is configured with its slot and this controller. Slot buttons
 * call Send, SpeedUp and Discard, which ask the manager first. On success the slot is reloaded or
 * animated out. When the manager refuses and the player cannot afford the gems, the gem upsell
 * opens with the shortfall and tracking data.
 */
using Belsavel.Currency;
using Belsavel.JalneLio;
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Feeds the order board's slots to the dialog and carries out their buttons: send a filled
    /// order (or finish a partly filled one with gems), skip a slot's rest with gems, discard an
    /// order after confirmation. A sent order slides out before the dialog closes, so the board
    /// can box it.
    /// </summary>
    public class OrderBoardCollectionViewController : FixedCellCollectionViewController
    {
        private const string kTrackingViewDetail = "SpeedUp";

        private OrderBoardCollectionView _view;
        private OrderBoardViewController _owner;

        public OrderBoardCollectionViewController(OrderBoardCollectionView view, OrderBoardViewController owner)
            : base("OrderBoardSlotCell", new Size(200, 260))
        {
            _view = view;
            _owner = owner;
        }

        public static void Present(OrderBoardCollectionViewController controller)
        {
            controller._view.Configure(controller);
        }

        public void ShowItemInfo(AppOrderRequiredItem item)
        {
            _owner.ShowItemInfoSlider(item);
        }

        public void ReloadIndex(int index)
        {
            _view.ReloadIndex(index);
        }

        public void Send(AppOrderSlot slot, OrderBoardSlotView slotView)
        {
            // A filled order is submitted as is. An unfilled one goes through partial completion,
            // which spends gems on the missing dishes.
            bool filled = slot.CanComplete();
            bool sent = filled ? OrderBoardManager.Instance.SubmitOrder(slot.Id) : OrderBoardManager.Instance.PartialCompleteSlot(slot.Id);
            if (sent)
            {
                // The owner learns that an animation is running. When the send animation ends, it
                // learns the animation stopped and the dialog is dismissed.
                _owner.OnElementAnimationStateChanged(true);
                slotView.PlaySend(() =>
                {
                    _owner.OnElementAnimationStateChanged(false);
                    _owner.Dismiss();
                });
            }
            else if (!filled && !CurrencyManager.Instance.CheckIfUserCanAfford(slot.PartialCompleteFavorCost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                // The upsell opens only when the refusal of an unfilled order comes with too few
                // gems. Any other refusal does nothing here, and a refused filled order never
                // opens it.
                PresentNotEnoughGems(slot.PartialCompleteFavorCost, slot.Id);
            }
        }

        public void SpeedUp(AppOrderSlot slot, int index)
        {
            // The cost is read before the attempt and used only when the attempt fails, to size
            // the upsell.
            int cost = slot.SpeedUpCost;
            if (OrderBoardManager.Instance.SpeedUpSlot(slot.Id))
            {
                ReloadIndex(index);
            }
            else if (!CurrencyManager.Instance.CheckIfUserCanAfford(cost, CurrencyManager.CurrencyType.FAVORPOINTS))
            {
                PresentNotEnoughGems(cost, slot.Id);
            }
        }

        public void Discard(AppOrderSlot slot, int index)
        {
            // The discard runs only inside the confirmation callback. The captured index is the
            // slot's position when Discard was called.
            var confirm = new OrderBoardDeleteConfirmViewController(() =>
            {
                if (OrderBoardManager.Instance.DiscardSlot(slot.Id))
                {
                    ReloadIndex(index);
                }
            }, slot);
            OrderBoardDeleteConfirmViewController.Present(confirm, ViewPresentation.Immediate);
        }

        private void PresentNotEnoughGems(int cost, int slotId)
        {
            // The tracking data may be null, and the upsell accepts that. When present, it records
            // the view detail and the slot id as the target.
            JalneLioIAPTrackData trackData = S8Logger.Instance.GetTrackDataWithCategory<JalneLioIAPTrackData>("com.belsavel.prod.iapv2");
            if (trackData != null)
            {
                trackData.ViewDetail = kTrackingViewDetail;
                trackData.TargetItemId = slotId;
            }
            // The upsell is sized by the amount CurrencyMissing reports, not by the full cost.
            int missing = CurrencyManager.Instance.CurrencyMissing(cost, CurrencyManager.CurrencyType.FAVORPOINTS);
            NotEnoughGemsViewController.Present(new NotEnoughGemsViewController(missing, trackData), ViewPresentation.Immediate);
        }

        /// <summary>
        /// The element's index is passed straight to GetOrderSlotForIndex, which gives null for an
        /// index outside the slots.
        /// </summary>
        public override void OnSetupElement(ICollectionViewElement element)
        {
            ((OrderBoardSlotView)element).Configure(OrderBoardManager.Instance.GetOrderSlotForIndex(element.Index), this);
        }

        public override void OnCleanupElement(ICollectionViewElement element)
        {
            ((OrderBoardSlotView)element).Cleanup();
        }

        public override int GetElementsCount()
        {
            // The count is read from the manager on every call.
            return OrderBoardManager.Instance.SlotCount;
        }
    }
}
