/*
 * Grocer upgrade dialog view. It shows the grocer name, the current and upgraded stock limits and
 * the upgrade info, then either a buy-all-parts view or an upgrade-now button. Every button is
 * passed on to GrocerUpgradeViewController. Registering with a ViewShowHideHelper in Awake lets
 * the view hand its parts container to the controller when showing begins, after Configure has
 * stored the controller.
 */
using UnityEngine;

using Belsavel.UI;
using Belsavel.Audio;
using Belsavel.Core;

namespace Belsavel.Game
{
    public class GrocerUpgradeView : MonoBehaviour, IConfigurable<GrocerUpgradeViewController>, IViewEventSubscriber, IViewShowBeginSubscriber
    {
        [SerializeField]
        GameObject _buyAllView;
        [SerializeField]
        GameObject _upgradeNowButtonView;
        [SerializeField]
        GameObject _partsInfoView;
        [SerializeField]
        FontController _buyAllCostText;
        [SerializeField]
        FontController _currentStockText;
        [SerializeField]
        FontController _upgradeStockText;
        [SerializeField]
        FontController _headerText;
        [SerializeField]
        FontController _upgradeInfoText;
        [SerializeField]
        RectTransform _partsContainer;

        GrocerUpgradeViewController _controller;

        #region UIView

        void Awake(){
            this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy(){
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        #endregion

        #region IConfigurable

        public void Configure(GrocerUpgradeViewController controller)
        {
            _controller = controller;

            _headerText.text = _controller.GrocerName; 
            _currentStockText.text = _controller.MaxStock.ToString();
            _upgradeStockText.text = _controller.UpgradedMaxStock.ToString();
            _upgradeInfoText.text = _controller.UpgradeInfoText;

            if (_controller.NeedsParts)
            {
                _buyAllView.SetActive(true);
                _upgradeNowButtonView.SetActive(false);
                // Parts info stays hidden when only currency is missing.
                _partsInfoView.SetActive(!_controller.NeedsOnlyCurrency);
                _buyAllCostText.text = _controller.BuyAllCost.ToString();
            }
            else
            {
                _buyAllView.SetActive(false);
                _upgradeNowButtonView.SetActive(true);
                _partsInfoView.SetActive(false);
    
                // Only the upgrade-now button gets the controller's upgrade sound. The component
                // is added if it is missing, and its file name is replaced on each Configure.
                _upgradeNowButtonView.GetOrAddComponent<AudioButtonClick>().AudioFileName = _controller.UpgradeSoundFileName;
            }
        }

        public void OnViewShowBegin(GameObject view){
            // Called when showing begins, after Configure has set the controller.
            _controller.InitializeItemViewControllers(_partsContainer);
        }
        #endregion

        #region Callbacks

        public void OnBuyAllTapped()
        {
            _controller.OnBuyAllTapped();
        }

        public void OnUpgradeTapped()
        {
            _controller.OnUpgradeTapped();
        }

        public void OnInfoTapped()
        {
            _controller.OnInfoTapped();
        }

        public void OnClosePressed()
        {
            _controller.CloseDialog();
        }

        /// <summary>
        /// Calls the same controller method as OnInfoTapped.
        /// </summary>
        public void OnInfoPressed()
        {
            _controller.OnInfoTapped();
        }

        #endregion
    }
}
