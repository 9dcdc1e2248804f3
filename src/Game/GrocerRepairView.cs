/*
 * Repair dialog view that shows either a buy-all-parts option or a repair-now button, based on the
 * controller's NeedsParts flag. Every button is passed on to GrocerRepairViewController. The view
 * registers with a ViewShowHideHelper in Awake. When the dialog begins to show, the controller
 * then fills the parts container with its item cells.
 */
using UnityEngine;

using Belsavel.Game;
using Belsavel.UI;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class GrocerRepairView : MonoBehaviour, IConfigurable<GrocerRepairViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField]
        GameObject _buyAllButton;
        [SerializeField]
        GameObject _repairNowButton;
        [SerializeField]
        GameObject _partsInfoView;
        [SerializeField]
        FontController _titleText;
        [SerializeField]
        FontController _descriptionText;
        [SerializeField]
        FontController _buyAllCostText;
        [SerializeField]
        RectTransform _partsContainer;

        GrocerRepairViewController _controller;

        #region UIView

        void Awake()
        {
            // The helper component is added if it is missing; OnDestroy unsubscribes from that
            // same component.
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        #endregion

        #region IConfigurable

        public void Configure(GrocerRepairViewController data)
        {
            _controller = data;
            if (_controller.NeedsParts)
            {
                _buyAllButton.SetActive(true);
                _repairNowButton.SetActive(false);
                // The parts info entry stays hidden when only currency, and no parts, is missing.
                _partsInfoView.SetActive(!_controller.NeedsOnlyCurrency);
                _buyAllCostText.text = _controller.BuyAllCost.ToString();
            }
            else
            {
                _buyAllButton.SetActive(false);
                _repairNowButton.SetActive(true);
                _partsInfoView.SetActive(false);
            }
        }

        public void OnViewShowBegin(GameObject view){
            // Runs at show time, after Configure. It gives the controller the container that its
            // pool needs before it can create cells.
            _controller.InitializeItemViews(_partsContainer);
        }

        #endregion

        #region Callbacks

        public void OnBuyAllClicked ()
        {
            _controller.OnBuyAll ();
        }

        public void OnRepairClicked ()
        {
            _controller.OnRepair();
        }

        public void OnPartInfoClicked ()
        {
            _controller.OnShowPartInfo ();
        }

        public void OnCloseClicked ()
        {
            _controller.CloseDialog ();
        }

        #endregion
    }
}
