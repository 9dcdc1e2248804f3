/*
 * Shows one required item of an order and sends taps back to the controller that set it up.
 * Configure reads the controller's item to load the thumbnail, write the count label and toggle
 * the check. The controller's IsSelectable decides whether the button works.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// A required item of an order: its picture, delivered over required, and a check when done.
    /// </summary>
    public class OrderBoardRequiredItemView : MonoBehaviour, IConfigurable<OrderBoardRequiredItemViewController>
    {
        [SerializeField] private Image _thumbnail;
        [SerializeField] private FontController _countLabel;
        [SerializeField] private GameObject _completeMark;
        [SerializeField] private Button _button;

        private OrderBoardRequiredItemViewController _controller;

        private void Awake()
        {
            // The listener reads _controller when the button is tapped, so a tap only works after
            // Configure has run.
            _button.onClick.AddListener(() => _controller.OnSelected());
        }

        public void Configure(OrderBoardRequiredItemViewController controller)
        {
            _controller = controller;
            AppOrderRequiredItem item = controller.OrderRequiredItem;
            _thumbnail.AsyncLoadSprite(item.Thumbnail);
            // The fulfilled count comes first and the required count second in the format key. For
            // example, 2 delivered of 5 needed shows those two numbers in that order.
            _countLabel.text = AppStrings.Instance.StringForKey("PARTS:QUANTITY_NEEDED", item.FulfilledCount, item.RequiredCount);
            // The check uses >=, so delivering more than needed still counts as done. With 5 of 5
            // or 6 of 5 the check shows; with 4 of 5 it is hidden.
            _completeMark.SetActive(item.FulfilledCount >= item.RequiredCount);
            // The button can be pressed only when the controller was given a selection callback.
            _button.interactable = controller.IsSelectable;
        }
    }
}
